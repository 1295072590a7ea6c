/*
 * Edits a numeric option with a slider paired with a text box. LabeledSliderPair places the slider
 * in a stretching first cell and a fixed 50×20 text box in the cell after it. LabeledSliderControl
 * sets the slider's range and units from the option set and the unit preferences, then listens to
 * both controls. Refresh writes the option's value into the slider and the formatted text;
 * m_is_refreshing stops those writes from echoing back through the change handlers. A user edit in
 * either control is written with SetData and reported to the ChangeManager as valid or invalid.
 */
using PelvoTor.clr;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Utilities;
using System;


namespace PelvoTor.CommonGUI.OptionsEditor
{
    public class LabeledSliderPair : LogControlPairT<LogLabeledSlider, LogTextBox>
    {
        protected override void CreateLayout()
        {
            RightControl.Size = new System.Drawing.Size(50, 20);

            IControlLayout lay = Layout.AddGridPanel();

            lay.LayoutProperties.Dock = DockPosition.Left;
            IControlLayoutItem a = lay.AddControl(LeftControl);
            // The slider takes the first cell and resizes horizontally, while the text box in the
            // next cell keeps its fixed size.
            a.CellProperties = new CellProperties(0, 0, 1, 1, AlignH.Cell, AlignV.Top, NWDirection.Horizontal);
            IControlLayoutItem b = lay.AddControl(RightControl);
            b.CellProperties = new CellProperties(1, 0, 1, 1, AlignH.Start, AlignV.Top, NWDirection.None);
        }
    }

    public class LabeledSliderControl : OptionDataHandle<LabeledSliderPair>
    {
        public LabeledSliderControl(Option opt, CreateSettings settings) : base(opt, settings)
        {
            AlignLabel = AlignV.Top;
            LogLabeledSlider slider = MyControl.LeftControl;

            // The range is applied before the event handlers are attached, so setting Minimum and
            // Maximum cannot trigger slider_ValueChanged.
            SetRange(settings);

            UpdateUnits();

            slider.ValueChanged += new DoubleValueChangedArgs.Handler(slider_ValueChanged);
            
            LogTextBox text = MyControl.RightControl;
            text.TextChanged += new TextChangeHandler(text_TextChanged);
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            m_is_refreshing = true;

            LogLabeledSlider slider = MyControl.LeftControl;
            LogTextBox text = MyControl.RightControl;

            LcUData data = Option.GetAsData(settings.Lock, stateSettings);
            double data_val = data.GetSafeAnyFloat();

            LcUData.Type type = data.GetType();
            // Only length, angle and ratio data change the mode; any other type keeps the slider's
            // previous mode.
            switch (type)
            {
                case LcUData.Type.LC_UDATA_LENGTH: slider.Mode = eUnitType.Distance; break;
                case LcUData.Type.LC_UDATA_ANGLE: slider.Mode = eUnitType.Angle; break;
                case LcUData.Type.LC_UDATA_RATIO: slider.Mode = eUnitType.Plain; break;
            }

            // The value is set before the text is formatted, so the text box shows the slider's
            // own formatting of the new value.
            slider.Value = data_val;
            text.Text = slider.GetFormattedValue();
            if (stateSettings != null)
            {
                stateSettings.Enabled = !Option.IsDisabled;
            }

            m_is_refreshing = false;
        }

        private void UpdateUnits()
        {
            LogLabeledSlider slider = MyControl.LeftControl;

            // The unit and precision changes are made between BeginEditPreferences and
            // EndEditPreferences.
            slider.BeginEditPreferences();
            if (UnitUtils.FileUnitInterface != null)
                slider.LinearWorkingUnit = UnitUtils.FileUnitInterface.Units;
            else
                slider.LinearWorkingUnit = default(LcOaUnit.Linear);
            slider.LinearDisplayUnit = LcOaUnitProps.GetLinearUnitPref();
            slider.AngularDisplayUnit = LcOaUnitProps.GetAngularUnitPref();
            slider.DecimalPlaces = LcOaUnitProps.GetDecimalPlacesPref();
            slider.EndEditPreferences();
        }

        private void SetRange(CreateSettings settings)
        {
            LcUOptionSet opts = this.Option.GetParentSet(settings.Lock);

            LcUData min = new LcUData();
            LcUData max = new LcUData();
            // When the set has no range for this option, the slider keeps its existing limits.
            if (opts.GetRange(this.Option.Index, min, max))
            {
                LogLabeledSlider slider = MyControl.LeftControl;
                slider.Minimum = min.GetSafeAnyFloat();
                slider.Maximum = max.GetSafeAnyFloat();
                // A range of 0 to 10 gives a step of 0.1, which is 100 steps, and one tick
                // interval of 10 spanning the whole range.
                slider.StepSize = (slider.Maximum - slider.Minimum)/100;
                slider.TickInterval = slider.Maximum - slider.Minimum;
            }
        }


        private void slider_ValueChanged(double newValue)
        {
            if (!m_is_refreshing)
            {
                using (LcUData data = new LcUData())
                {
                    data.SetFloat(newValue);
                    bool is_valid = SetData(data);
                    // A value that SetData rejects is still shown on the slider but flagged as
                    // invalid to the ChangeManager.
                    ChangeManager.SetIsInvalid(this, !is_valid);
                }
            }
        }

        private void text_TextChanged(string newText)
        {
            if (!m_is_refreshing)
            {
                LogLabeledSlider slider = MyControl.LeftControl;
                // Starts from the slider's current value, which ParseText leaves unchanged when it
                // does not parse the input.
                double output = slider.Value;
                bool is_parsed = ParseText(newText, ref output);
                bool is_valid = false;
                // Text outside the slider range is flagged invalid and not written; with a range
                // of 0 to 10, "12" parses but is rejected here.
                if (is_parsed && output >= slider.Minimum && output <= slider.Maximum)
                {
                    // Text that equals the current value counts as valid without a write, so
                    // reformatting the same number does not call SetData.
                    if (output == slider.Value)
                        is_valid = true;
                    else
                    {
                        using (LcUData data = new LcUData())
                        {
                            data.SetFloat(output);
                            is_valid = SetData(data);
                        }
                    }
                }
                
                ChangeManager.SetIsInvalid(this, !is_valid);
            }

        }

        private bool ParseText(string input, ref double output)
        {
            bool ret = true;

            LogLabeledSlider slider = MyControl.LeftControl;

            try
            {
                // Empty input and a lone "-" are not parsed, and output keeps its incoming value.
                if (!string.IsNullOrEmpty(input))
                {
                    if ((input.Length != 1) || (input != "-"))
                    {
                        switch (slider.Mode)
                        {
                            case eUnitType.Plain:
                                double plain_output = 0;
                                if (!double.TryParse(input, out plain_output))
                                    break;
                                output = plain_output;
                                break;

                            case eUnitType.Distance:
                                // Distance and angle text is read through the unit utilities using
                                // the slider's working and display units for the current mode.
                                output = UnitUtils.ReadLocalisedNumber(input, (LcOaUnit.Linear)slider.LinearWorkingUnit, (LcOaUnit.Linear)slider.LinearDisplayUnit);
                                break;

                            case eUnitType.Angle:
                                output = UnitUtils.ReadLocalisedNumber(input, (LcOaUnit.Angular)slider.AngularWorkingUnit, (LcOaUnit.Angular)slider.AngularDisplayUnit);
                                break;
                        }
                    }
                }
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        private bool m_is_refreshing = false;
    }
}
