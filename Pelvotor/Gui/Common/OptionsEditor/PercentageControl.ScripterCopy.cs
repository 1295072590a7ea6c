/*
 * Edits a fractional option value as a slider plus a text box that shows a percentage. The slider
 * side writes the fraction straight to the option. The text side parses a number from 0 to 100 and
 * stores it divided by 100. Any failed write marks the control invalid through the change manager.
 * Refresh also appends a localized percent suffix to the label.
 */
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Gui.Logic;
    using System;
    using System.Diagnostics;

    public class PercentageControl : SliderControl
    {
        private const double PERCENTAGE_FACTOR = 100.0;
        /// <summary>
        /// Loaded on the first refresh that has a RefreshState, then shared by every instance.
        /// </summary>
        private static string s_percent_format = null;

        public PercentageControl(Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option opt, CreateSettings settings) : base(opt, settings)
        {
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method from non-debug builds.
        /// </summary>
        [Conditional("DEBUG")]
        private static void s_assert_range(double val)
        {
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            base.Refresh(settings, stateSettings);
            // The label is only changed when the caller supplied a RefreshState.
            if (stateSettings != null)
            {
                if (s_percent_format == null)
                {
                    s_percent_format = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGUI_UnitSuffix");
                }
                using (LcUOptionLock @lock = new LcUOptionLock())
                {
                    // The suffix resource is used as a format string, with the percent sign passed
                    // as its argument.
                    stateSettings.Label = this.Option.GetUserName(@lock) + " " + string.Format(s_percent_format, "%");
                }
            }
        }

        protected override double PositionAsFraction
        {
            get
            {
                using (LcUOptionLock @lock = new LcUOptionLock())
                {
                    // The stored value is returned unscaled as the fraction.
                    return this.Option.GetAsData(@lock).ToAnyDouble();
                }
            }
            set
            {
                VariantData data = VariantData.FromDouble(value);
                // SetData's result decides whether the control is flagged invalid.
                bool flag = base.SetData(data);
                this.ChangeManager.SetIsInvalid(this, !flag);
            }
        }

        protected override string Text
        {
            get
            {
                using (LcUOptionLock @lock = new LcUOptionLock())
                {
                    // For example, a stored 0.25 is shown as 25.
                    double num = this.Option.GetAsData(@lock).ToAnyDouble() * PERCENTAGE_FACTOR;
                    return num.ToString();
                }
            }
            set
            {
                bool flag = false;
                using (new LcUOptionLock())
                {
                    try
                    {
                        // Parsing uses the current culture. For example, 40 stores 0.4. Values
                        // outside 0–100, unparsable text and overflow all leave flag false, so
                        // nothing is stored and the control is marked invalid.
                        double num = double.Parse(value);
                        if ((num >= 0.0) && (num <= PERCENTAGE_FACTOR))
                        {
                            VariantData data = VariantData.FromDouble(num / PERCENTAGE_FACTOR);
                            flag = base.SetData(data);
                        }
                    }
                    catch (FormatException) { }
                    catch (OverflowException) { }
                }
                this.ChangeManager.SetIsInvalid(this, !flag);
            }
        }
    }
}
