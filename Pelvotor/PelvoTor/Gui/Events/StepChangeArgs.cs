using System;

namespace PelvoTor.Gui.Events
{
    /// <summary>
    /// Event arguments used when the step size of a range control changes, tagged as a small or
    /// large step.
    /// </summary>
    public class StepChangeArgs : System.EventArgs
    {
        // the size of the step
        private double m_step_size;

        // whether this is the small step (usually single step) on a spin style control,
        // or a large step (page-up/down) normally triggered by keyboard action
        private EventType m_step_type;

        #region class interface

        /// <summary>
        /// Initializes a new instance of the StepChangeArgs class
        /// </summary>
        /// <param name="step">the new step size</param>
        /// <param name="type">the type of step, small or large</param>
        public StepChangeArgs(double step, EventType type)
        {
            // The step is stored as given; zero or negative sizes are not rejected here.
            this.StepSize = step;
            this.Type = type;
        }

        #region properties
        /// <summary>
        /// Gets or sets the size of the step
        /// </summary>
        public double StepSize
        {
            get
            {
                return m_step_size;
            }
            set
            {
                m_step_size = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of step
        /// </summary>
        public EventType Type
        {
            get
            {
                return m_step_type;
            }
            set
            {
                m_step_type = value;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Enumeration of step types
        /// </summary>
        public enum EventType
        {
            /// <summary>
            /// the type of step that takes the smallest step conceivable with the control,
            /// like the up/down spin buttons
            /// </summary>
            Small,
            /// <summary>
            /// the type of step that takes the next relative step, such as page-up/down keypresses
            /// </summary>
            Large
        }
    }
}
