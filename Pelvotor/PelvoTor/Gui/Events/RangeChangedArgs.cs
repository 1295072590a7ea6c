using System;

namespace PelvoTor.Gui.Events
{
    /// <summary>
    /// Event arguments used with the change of a control's upper and/or lower bound
    /// </summary>
    public class RangeChangedArgs : System.EventArgs
    {
        /// <summary>
        /// Value change handler type
        /// </summary>
        /// <param name="minimum">the new lower bound</param>
        /// <param name="maximum">the new upper bound</param>
        public delegate void Handler(double minimum, double maximum);

        /// <summary>
        /// No check ties minimum to maximum; receivers may get them in either order.
        /// </summary>
        private double m_minimum;
        private double m_maximum;

        /// <summary>
        /// Initializes a new instance of the RangeChangedArgs class
        /// </summary>
        /// <param name="min">the new lower bound</param>
        /// <param name="max">the new upper bound</param>
        public RangeChangedArgs(double min, double max)
        {
            // Values are stored as given, without ordering or range checks.
            this.Minimum = min;
            this.Maximum = max;
        }

        #region properties
        /// <summary>
        /// Gets or sets the new lower bound
        /// </summary>
        public double Minimum
        {
            get
            {
                return m_minimum;
            }
            set
            {
                m_minimum = value;
            }
        }

        /// <summary>
        /// Gets or sets the new upper bound
        /// </summary>
        public double Maximum
        {
            get
            {
                return m_maximum;
            }
            set
            {
                m_maximum = value;
            }
        }
        #endregion
    }
}
