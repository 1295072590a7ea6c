using System;
using System.Drawing;

using PelvoTor.Gui.Logic;
using PelvoTor.Gui.WinformsWrappers;


namespace PelvoTor.Gui.Physical
{
    /// <summary>
    /// Physical version of LogFormatNumericSpin, a control that displays a number, with
    /// its format determined by external properties.
    /// </summary>
    public class PhysFormatNumericSpin : PhysNumericSpin
    {
        #region Implementation of IPhysicalControl

        protected override void SetBaseControl()
        {
            baseControl = new NWFormatNumericSpin();
        }

        protected override void SetControlStyle()
        {
           // Fixed size at half the base control's default width, kept as the minimum so layout
           // cannot shrink it further.
           BaseCtrl.AutoSize = false ;
            BaseCtrl.Size = new Size(BaseCtrl.Width/2,BaseCtrl.Height);
            BaseCtrl.MinimumSize = BaseCtrl.Size;
        }

        /// <summary>
        /// Called by the Logic member of this control to pass any events up
        /// to the Physical.
        /// </summary>
        /// <param name="sender">The logical sender of the event.</param>
        /// <param name="e">The event to process.</param>
        public override void EventReceiver(object sender, EventArgs e)
        {
            // A null event is rejected before the type test so it does not fall through to the
            // base receiver.
            if (e == null) { throw new ArgumentNullException("e"); }
            if (e is UnitFormatArgs)
            {
                // Settings are applied inside a Begin/End pair so the control reformats once, not
                // once per unit.
                NWFormatNumericSpin ctrl = baseControl as NWFormatNumericSpin;
                ctrl.BeginEditPreferences();
                UnitFormatArgs newEvent = (UnitFormatArgs)e;
                ctrl.Mode = newEvent.Mode;
                ctrl.LinearWorkingUnit = newEvent.LinearWorkingUnit;
                ctrl.LinearDisplayUnit = newEvent.LinearDisplayUnit;
                ctrl.AngularWorkingUnit = newEvent.AngularWorkingUnit;
                ctrl.AngularDisplayUnit = newEvent.AngularDisplayUnit;
                ctrl.EndEditPreferences();
            }
            else
            {
                // Other events are handled as for a plain numeric spin.
                base.EventReceiver(sender, e);
            }
        }
        #endregion
    }
}
