/*
 * A slider that edits an option stored as a fraction from 0 to 1, shown and typed as a percentage.
 * The slider position reads and writes the fraction directly, while Text converts with a factor of
 * 100. A rejected write or bad text marks the control invalid with the change manager.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;

    public class PercentageControl : SliderControl
    {
        public PercentageControl(Option opt, CreateSettings settings) : base(opt, settings)
        {

        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            base.Refresh(settings, stateSettings);

            // The label is only rewritten when the caller passed a state to receive it; the format
            // string is loaded once and cached in a static field for every instance, with the
            // percent sign formatted into it.
            if (stateSettings != null)
            {
                if (s_percent_format == null)
                    s_percent_format = Api.Application.Resources.GetStringSafe("RoamerGUI_UnitSuffix");
                using (LcUOptionLock olock = new LcUOptionLock())
                {
                    stateSettings.Label = this.Option.GetUserName(olock) + " " + String.Format(s_percent_format, "%");
                }
            }
        }

        protected override double PositionAsFraction
        {
            get
            {
                using (LcUOptionLock olock = new LcUOptionLock())
                {
                    double f = this.Option.GetAsData(olock).ToAnyDouble();
                    return f;
                }
            }
            set
            {
                VariantData data = VariantData.FromDouble(value);
                bool success = SetData(data);
                // The invalid flag follows whether SetData accepted the value.
                this.ChangeManager.SetIsInvalid(this, !success);
            }
        }

        protected override string Text
        {
            get
            {
                using (LcUOptionLock olock = new LcUOptionLock())
                {
                    double f = this.Option.GetAsData(olock).ToAnyDouble();
                    // A stored 0.25 shows as "25".
                    double outf = f * PERCENTAGE_FACTOR;
                    return outf.ToString();
                }
            }
            set
            {
                bool success = false;
                using (LcUOptionLock olock = new LcUOptionLock())
                {
                    try
                    {
                        // Parsing uses the current culture; text that fails to parse or overflows
                        // leaves success false instead of throwing.
                        double outf = double.Parse(value);
                        // Only 0 to 100 inclusive is accepted: "40" stores 0.4, while "150" stores
                        // nothing and marks the control invalid.
                        if (outf >= 0 && outf <= PERCENTAGE_FACTOR)
                        {
                            VariantData data = VariantData.FromDouble(outf / PERCENTAGE_FACTOR);
                            success = SetData(data);
                        }
                    }
                    catch (System.FormatException)
                    {
                    }

                    catch (System.OverflowException)
                    {
                    }
                }
                this.ChangeManager.SetIsInvalid(this, !success);
            }
        }

        private static string s_percent_format;
        [System.Diagnostics.Conditional("DEBUG")]
        private static void s_assert_range(double val)
        {
        }

        private const double PERCENTAGE_FACTOR = 100;
    }
}
