/*
 * Edits a numeric option, plain, angular or linear, with a slider and a text box side by side.
 * Construction loads the range from the parent set and the unit preferences into the slider;
 * Refresh picks the slider mode from the stored data type and shows the value in both controls.
 * User changes in either control are written back through SetData, while a flag mutes both
 * handlers as Refresh itself updates the controls. Text is parsed according to the slider mode and
 * accepted only inside the slider's range.
 */
using System;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;


namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class LabeledSliderPair : LogControlPairT<LogLabeledSlider, LogTextBox>
    {
        /// <summary>
        /// Places the slider in column 0, stretching horizontally, and the text box in column 1 at
        /// its own size, right aligned.
        /// </summary>
        protected override void CreateLayout()
        {
            var grid = this.Layout.AddGridPanel();
            grid.LayoutProperties.Dock = DockPosition.Top;
            grid.AddControl(this.LeftControl).CellProperties = new CellProperties(0, 0, 1, 1, AlignH.Stretch, AlignV.Centre, NWDirection.Horizontal);
            grid.AddControl(this.RightControl).CellProperties = new CellProperties(1, 0, 1, 1, AlignH.Right, AlignV.Centre, NWDirection.None);
        }
    }
    public class LabeledSliderControl : OptionDataHandle<LabeledSliderPair>
    {
        public LabeledSliderControl(Option opt, CreateSettings settings)
            : base(opt, settings)
        {
            this.AlignLabel = AlignV.Centre;

            var slider = this.MyControl.LeftControl;
            this.SetRange(settings);
            this.UpdateUnits();

            slider.ValueChanged += this.slider_ValueChanged;
            var text = this.MyControl.RightControl;
            text.TextChanged += this.text_TextChanged;
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            // Held for the whole refresh so change events raised by assigning the slider value or
            // the text are not written back to the option.
            this.m_is_refreshing = true;
            var slider = this.MyControl.LeftControl;
            var textbox = this.MyControl.RightControl;
            VariantData data = this.Option.GetAsData(settings.Lock, stateSettings);

            var dbl = data.ToAnyDouble();
            // Other data types leave the slider mode as it was.
            switch (data.DataType)
            {
                case VariantDataType.Double         : slider.Mode = UnitType.None; break;
                case VariantDataType.DoubleAngle    : slider.Mode = UnitType.Angular; break;
                case VariantDataType.DoubleLength   : slider.Mode = UnitType.Linear; break;
            }
            slider.Value = dbl;
            // The text box takes the slider's own formatting, so units and decimal places follow
            // the preferences set in UpdateUnits.
            textbox.Text = slider.GetFormattedValue();
            // stateSettings may be null, in which case the enabled state is left alone.
            if (stateSettings != null)
                stateSettings.Enabled = !this.Option.IsDisabled;
            this.m_is_refreshing = false;
        }
        private void UpdateUnits()
        {
            var slider = this.MyControl.LeftControl;
            // The unit settings are applied as one batch between BeginEditPreferences and
            // EndEditPreferences.
            slider.BeginEditPreferences();
            slider.LinearWorkingUnit = UnitWatcher.LinearFileUnits;
            slider.LinearDisplayUnit = LcOaUnitProps.GetLinearUnitPref();
            slider.AngularDisplayUnit = LcOaUnitProps.GetAngularUnitPref();
            slider.DecimalPlaces = LcOaUnitProps.GetDecimalPlacesPref();
            slider.EndEditPreferences();
        }

        private void SetRange(CreateSettings settings)
        {
            LcUOptionSet lcset = this.Option.GetParentSet(settings.Lock);
            VariantData min = new VariantData();
            VariantData max = new VariantData();
            // Without a range from the parent set, the slider keeps its own bounds.
            if (lcset.GetRange(this.Option.Index, min, max))
            {
                var control = this.MyControl.LeftControl;
                control.Minimum = min.ToAnyDouble();
                control.Maximum = max.ToAnyDouble();
                // Gives 100 steps across the range: for 0 to 50 the step is 0.5, and the tick
                // interval of 50 spans the whole range.
                control.StepSize = (control.Maximum - control.Minimum) / 100;
                control.TickInterval = control.Maximum - control.Minimum;
            }
        }

        private void slider_ValueChanged(double newValue)
        {
            if (!this.m_is_refreshing)
            {
                var newData = VariantData.FromDouble(newValue);
                var success = this.SetData(newData);
                this.ChangeManager.SetIsInvalid(this, !success);
            }
        }
        private void text_TextChanged(string newText)
        {
            if (!this.m_is_refreshing)
            {
                var slider = this.MyControl.LeftControl;
                var newValue = slider.Value;
                var success = this.ParseText(newText, ref newValue);
                bool done = false;
                // Unparseable or out-of-range text marks the control invalid without changing the
                // option.
                if (success && newValue >= slider.Minimum && newValue <= slider.Maximum)
                {
                    // Text equal to the current value counts as success without a write, which
                    // also covers empty text and a lone "-", since ParseText leaves the value
                    // unchanged for them.
                    if (newValue == slider.Value)
                    {
                        done = true;
                    }
                    else
                    {
                        var newData = VariantData.FromDouble(newValue);
                        done = this.SetData(newData);
                    }
                }
                this.ChangeManager.SetIsInvalid(this, !done);
            }
        }

        private bool ParseText(string input, ref double output)
        {
            bool ok = true;
            var slider = this.MyControl.LeftControl;
            // Empty input and a lone "-" return true with output untouched, so partial typing is
            // not reported as an error.
            if (!string.IsNullOrEmpty(input) && (input.Length != 1 || input != "-"))
            {
                switch (slider.Mode)
                {
                    case UnitType.None:
                        double outpt = 0;
                        if (!double.TryParse(input, out outpt))
                            ok = false;
                        else
                            output = outpt;
                        break;
                    case UnitType.Linear:
                        // Linear and angular text is read through UnitUtils with the slider's
                        // working and display units; only plain numbers can report a failed parse
                        // here.
                        output = UnitUtils.ReadLocalisedNumber(input, slider.LinearWorkingUnit, slider.LinearDisplayUnit);
                        break;
                    case UnitType.Angular:
                        output = UnitUtils.ReadLocalisedNumber(input, slider.AngularWorkingUnit, slider.AngularDisplayUnit);
                        break;
                }
            }
            return ok;
        }

        /// <summary>
        /// True only while Refresh runs.
        /// </summary>
        bool m_is_refreshing = false;
    }
    
}
