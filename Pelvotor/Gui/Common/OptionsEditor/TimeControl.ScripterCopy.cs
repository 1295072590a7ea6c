using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Logic;
using System;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    /// <summary>
    /// This just creates date pickers only
    /// </summary>
    public class TimeControl : OptionDataHandle<LogDateTimePicker>
    {
        /// <summary>
        /// Each picker change is written straight to the option; there is no separate commit step
        /// as in the text and spinner controls.
        /// </summary>
        public TimeControl(Option data, CreateSettings settings) : base(data, settings)
        {
            MyControl.ValueChanged += MyControl_ValueChanged;
        }

        /// <summary>
        /// Not recommended to stretch spin controls as they are intended to be small and contain a fixed length of text
        /// </summary>
        /// <returns>false</returns>
        public override bool ShouldStretch() { return false; }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            DateTime currentValue = Option.GetAsData(settings.Lock, stateSettings).ToDateTime();
            MyControl.Value = currentValue;
        }

        private void MyControl_ValueChanged(object sender, EventArgs e)
        {
            // The picker's current value is stored as date-time data. A refused write only marks
            // the control invalid, and the picker keeps the value the user chose.
            VariantData newDataValue = VariantData.FromDateTime(MyControl.Value);
            bool result = ChangeManager.SetDataAt(Option, newDataValue, Control);
            ChangeManager.SetIsInvalid(this, !result);
        }
    }
}
