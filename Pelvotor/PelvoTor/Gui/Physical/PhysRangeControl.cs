using System;

namespace PelvoTor.Gui.Physical
{
    ///<summary>
    ///Physical implementation of LogRangeControl
    ///</summary>
    public abstract class PhysRangeControl : PhysEditControl
    {
        /// <summary>
        /// This is used to connect up the BaseControl to the Physical Control
        /// </summary>
        protected abstract override void SetBaseControl();

        /// <summary>
        /// The value of the control
        /// </summary>
        public abstract double Value
        { get; set; }

        /// <summary>
        /// Sets the minimum and maximum values
        /// </summary>
        /// <param name="min">Minimum Value</param>
        /// <param name="max">Maximum Value</param>
        public abstract void SetRange(double min, double max);

        /// <summary>
        /// Sets the smallest step size
        /// </summary>
        /// <param name="stepSize">Smallest step size</param>
        public abstract void SetStep(double stepSize);

        /// <summary>
        /// Sets how many decimal places of precision should be displayed
        /// </summary>
        /// <param name="numPlaces">Number of Decimal Places</param>
        public abstract void SetDecimalPlaces(int numPlaces);

        /// <summary>
        /// Connects up the BaseControl to the Physical Control
        /// </summary>
        protected override void ConnectBaseControl()
        {
            base.ConnectBaseControl();
        }

        /// <summary>
        /// Initializes the object from the initial state of the logical
        /// control.
        /// </summary>
        /// <param name="logic">The logical presentation side of this control.</param>
        public override void Init(Interface.ILogicalControl logic)
        {
            base.Init(logic);
            Logic.LogRangeControl logicControl = logic as Logic.LogRangeControl;
            if (logicControl != null)
            {
                // Decimal places go first so the range, step and value that follow are scaled with
                // the new precision rather than the previous one.
                this.SetDecimalPlaces(logicControl.DecimalPlaces);
                this.SetRange(logicControl.Minimum, logicControl.Maximum);
                this.SetStep(logicControl.StepSize);
                // Value is set last, after the range exists, so a slider clamps it against the
                // final limits.
                this.Value = logicControl.Value;
            }
        }

        /// <summary>
        /// Handles events from the logical control
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">Event arguments</param>
        public override void EventReceiver(object sender, System.EventArgs e)
        {
            // A null argument is rejected outright instead of being passed on to the base handler.
            if (e == null)
            {
                throw new System.ArgumentNullException("e");
            }
            // Each recognised argument type is handled here and returns at once; only unrecognised
            // types reach the base handler.
            Events.DoubleValueChangedArgs value = e as Events.DoubleValueChangedArgs;
            if (value != null)
            {
                Value = value.Value;
                return;
            }
            Events.RangeChangedArgs range = e as Events.RangeChangedArgs;
            if (range != null)
            {
                SetRange(range.Minimum, range.Maximum);
                return;
            }
            Events.StepChangeArgs step = e as Events.StepChangeArgs;
            if (step != null)
            {
                SetStep(step.StepSize);
                return;
            }
            Events.DecimalPlacesArgs decPlaces = e as Events.DecimalPlacesArgs;
            if (decPlaces != null)
            {
                SetDecimalPlaces(decPlaces.NumPlaces);
                return;
            }

            // Anything not matched above, including events that carry no range data, goes to the
            // base edit control.
            base.EventReceiver(sender, e);
        }
    }
}
