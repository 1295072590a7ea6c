/*
 * Edits a numeric option through a slider paired with a text box. The constructor applies the
 * parent set's range and the unit preferences before attaching the change handlers. Refresh writes
 * the stored value into both controls, switching the slider's unit mode by data type. User edits
 * from either control are stored with SetData, and each outcome sets or clears this handle's
 * invalid flag in the change manager. Typed text is read in the slider's current unit mode, then
 * checked against the slider limits before anything is stored.
 */
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;
    public class LabeledSliderControl : OptionDataHandle<LabeledSliderPair>
    {
        private bool m_is_refreshing;

        public LabeledSliderControl(Option opt, CreateSettings settings)
            : base(opt, settings)
        {
            AlignLabel = AlignV.Baseline;
            LogLabeledSlider slider = MyControl.LeftControl;
            // Range and unit settings are applied before the handlers below are attached, so any
            // change events they raise reach no handler here.
            SetRange(settings);
            UpdateUnits();
            slider.ValueChanged += new DoubleValueChangedArgs.Handler(slider_ValueChanged);
            LogTextBox text = MyControl.RightControl;
            text.TextChanged += new TextChangeHandler(text_TextChanged);
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            // Setting the slider and text here fires their change handlers; this flag stops those
            // writes from being sent back as user edits.
            m_is_refreshing = true;
            LogLabeledSlider slider = MyControl.LeftControl;
            LogTextBox text = MyControl.RightControl;
            VariantData value = Option.GetAsData(settings.Lock, stateSettings);
            double dvalue = value.ToAnyDouble();
            // Types not listed keep the slider's current unit mode.
            switch (value.DataType)
            {
                case VariantDataType.DoubleLength:
                    slider.Mode = UnitType.Linear;
                    break;
                case VariantDataType.Double:
                    slider.Mode = UnitType.None;
                    break;
                case VariantDataType.DoubleAngle:
                    slider.Mode = UnitType.Angular;
                    break;
                default:
                    break;
            }
            slider.Value = dvalue;
            // The text box shows the slider's formatted value rather than the raw data, so it
            // follows the slider's units and decimal places.
            text.Text = slider.GetFormattedValue();
            if (stateSettings != null)
            {
                // The enabled state is reported only when the caller passes a refresh state.
                stateSettings.Enabled = !Option.IsDisabled;
            }
            m_is_refreshing = false;
        }

        private void UpdateUnits()
        {
            LogLabeledSlider slider = MyControl.LeftControl;
            slider.BeginEditPreferences();
            // Working linear units come from the file, while display units and decimal places come
            // from user preferences.
            slider.LinearWorkingUnit = UnitWatcher.LinearFileUnits;
            slider.LinearDisplayUnit = (Units)LcOaUnitProps.GetLinearUnitPref();
            slider.AngularDisplayUnit = LcOaUnitProps.GetAngularUnitPref();
            slider.DecimalPlaces = LcOaUnitProps.GetDecimalPlacesPref();
            slider.EndEditPreferences();
            return;
        }

        private void SetRange(CreateSettings settings)
        {
            LcUOptionSet parent = Option.GetParentSet(settings.Lock);
            VariantData min = new VariantData();
            VariantData max = new VariantData();
            // Without a stored range, the slider's limits, step and ticks are left unchanged.
            if (parent.GetRange(Option.Index, min, max))
            {
                LogLabeledSlider slider = MyControl.LeftControl;
                slider.Minimum = min.ToAnyDouble();
                slider.Maximum = max.ToAnyDouble();
                // One step is a hundredth of the range: for 0..50 that is 0.5, and a single tick
                // spans the whole range.
                slider.StepSize = (slider.Maximum - slider.Minimum) / 100.0;
                slider.TickInterval = slider.Maximum - slider.Minimum;
            }
            return;
        }

        private void slider_ValueChanged(double newValue)
        {
            if (!m_is_refreshing)
            {
                VariantData value = VariantData.FromDouble(newValue);
                bool ok = SetData(value);
                // A failed store marks this control invalid; the next successful store clears it.
                ChangeManager.SetIsInvalid(this, !ok);
            }
            return;
        }

        private void text_TextChanged(string newText)
        {
            if (!m_is_refreshing)
            {
                LogLabeledSlider slider = MyControl.LeftControl;
                // The current slider value is the fallback: empty text or a lone "-" leaves it
                // unchanged, so it counts as parsed, equals slider.Value and is valid without a
                // write.
                double value = slider.Value;
                bool parsed = ParseText(newText, ref value);
                bool valid = false;
                // Values outside the slider range are marked invalid and not stored.
                if (parsed && value >= slider.Minimum && value <= slider.Maximum)
                {
                    // Text that matches the current slider value is valid without writing it
                    // again.
                    if (value == slider.Value)
                    {
                        valid = true;
                    }
                    else
                    {
                        VariantData vdata = VariantData.FromDouble(value);
                        valid = SetData(vdata);
                    }
                }
                ChangeManager.SetIsInvalid(this, !valid);
            }
            return;
        }

        /// <summary>
        /// Returns false only when plain-number text fails double.TryParse; in linear and angular
        /// modes the ReadLocalisedNumber result is used as returned.
        /// </summary>
        private bool ParseText(string input, ref double output)
        {
            bool parsed = true;
            LogLabeledSlider slider = MyControl.LeftControl;

            // Skip empty input and a lone minus sign, which is an incomplete negative number.
            if (!string.IsNullOrEmpty(input) &&
                !(input.Length == 1 && input == "-"))
            {
                switch (slider.Mode)
                {
                    case UnitType.None:
                        double number = 0.0;
                        if (double.TryParse(input, out number))
                        {
                            output = number;
                        }
                        else
                        {
                            parsed = false;
                        }
                        break;
                    case UnitType.Linear:
                        output = UnitUtils.ReadLocalisedNumber(input,
                            slider.LinearWorkingUnit, slider.LinearDisplayUnit);
                        break;
                    case UnitType.Angular:
                        output = UnitUtils.ReadLocalisedNumber(input,
                            slider.AngularWorkingUnit, slider.AngularDisplayUnit);
                        break;
                    // Any other mode leaves output unchanged and still reports success.
                    default:
                        break;
                }
            }
            return parsed;
        }
    }
}
