/*
 * Edits a numeric option in a fixed-width text box, shown in the user's preferred units. Refresh
 * reads the stored value, converts lengths from meters and angles from degrees into the preferred
 * units, puts the unit into the label and caches the option's allowed range. CommitSelection sends
 * the typed text through Submit, which parses it back into stored units, clamps it to that range
 * and writes it through the ChangeManager; a failed commit marks the control invalid. The box
 * width and the unit label formats are computed once and shared by all instances.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Api.Interop;

using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;
    /// <summary>
    /// Simple control that allows for floats and integers to be entered on the control.  Can work in a variety of modes - degrees, length, simple numbers.
    /// </summary>
    public class FloatControl : OptionDataHandle<LogNumericTextBox>, IFocusedControl
    {
        /// <summary>
        /// Normal and only constructor.
        /// </summary>
        public FloatControl(Option data, CreateSettings settings)
            : base(data, settings)
        {
            MakeFocusable(this);

            LogNumericTextBox nicebox = MyControl;
            // The width is measured once in the dialog font, from a sample long negative number,
            // and reused by every later instance.
            if (s_float_width == 0)
            {
                var dialog_font = DisplaySettings.DialogFont;
                s_float_width = TextRenderer.MeasureText("-0.8888888888888888", dialog_font).Width;
            }
            // Only the width is changed; the box keeps its current height.
            nicebox.Size = new Size(s_float_width, nicebox.Size.Height);
        }


        /// <summary>
        /// Opts out of stretching so the box keeps the width measured in the constructor.
        /// </summary>
        public override bool ShouldStretch()
        {
            return false;
        }

        /// <summary>
        /// Refresh is the only way to change text in the control.
        /// </summary>
        override public void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            // The parent set is needed at the end to look up this option's range.
            LcUOptionSet parent = this.Option.GetParentSet(settings.Lock);
            VariantData var = this.Option.GetAsData(settings.Lock, stateSettings);

            double val = var.ToAnyDouble();
            string to_display = "";
            string abbrev = "";

            // Lengths are converted from meters and angles from degrees into the user's preferred
            // unit, then pretty-printed with an abbreviation. Plain doubles are shown as they are,
            // with no abbreviation, and any other data type leaves the text empty.
            switch (var.DataType)
            {
                case VariantDataType.DoubleLength:
                    Units u = (Units)LcOaUnitProps.GetLinearUnitPref();
                    LcOaUnit.GetUnitAbbreviation(u, LcOaUnitProps.GetLinearFormatPref(), out abbrev);
                    val = LcOaUnit.Convert(val, Units.Meters, u);
                    LcOaUnit.PrettyPrint(val, u, out to_display);
                    break;
                case VariantDataType.Double:
                    to_display = val.ToString();
                    break;
                case VariantDataType.DoubleAngle:
                    LcOaUnitAngular ua = LcOaUnitProps.GetAngularUnitPref();
                    LcOaUnit.GetUnitAbbreviation(ua, LcOaUnitProps.GetAngularFormatPref(), out abbrev);
                    val = LcOaUnit.Convert(val, LcOaUnitAngular.eDEGREES, ua);
                    LcOaUnit.PrettyPrint(val, ua, out to_display);
                    break;
            }
            //above was to get the display-worthy string, with hungarian arrows and all

            if ((stateSettings != null) && (!String.IsNullOrEmpty(abbrev)))
            {
                string name = this.Option.GetUserName(settings.Lock);
                // A name with a {0} placeholder takes the abbreviation in place. Otherwise the
                // abbreviation is appended in a resource format, with a separate speed format for
                // the velocity class.
                if (name.IndexOf("{0}") != -1)
                {
                    stateSettings.Label = String.Format(name, abbrev);
                }
                else
                {
                    // Both formats are loaded together on first use, so testing one of them is
                    // enough.
                    if (s_units_format == null)
                    {
                        s_units_format = Application.Resources.GetStringSafe("RoamerGUI_UnitSuffix");
                        s_velocity_format = Application.Resources.GetStringSafe("RoamerGUI_OptionLinearSpeedUnits");
                    }
                    var fqpath = this.Option.GetClassName(settings.Lock);
                    if (!String.IsNullOrEmpty(fqpath) && (fqpath == "velocity"))
                    {
                        abbrev = String.Format(s_velocity_format, abbrev);
                    }
                    else
                    {
                        abbrev = String.Format(s_units_format, abbrev);
                    }
                    stateSettings.Label = name + " " + abbrev;
                }
            }

            MyControl.Text = to_display;

            VariantData min = new VariantData();
            VariantData max = new VariantData();
            // The range is in stored units, the same units Parse returns. If the parent has no
            // range for this index, the previously cached bounds stay; at first these are the full
            // double range.
            if (parent.GetRange(this.Option.Index, min, max))
            {
                m_min = min.ToAnyDouble();
                m_max = max.ToAnyDouble();
            }
        }

        /// <summary>
        /// This overload bounds the value only to the float range, not the double range.
        /// </summary>
        static public bool Submit(Option opt, ChangeManager manager, string text, LogControl control, LcUOptionLock olock)
        {
            return Submit(opt, manager, text, control, olock, float.MinValue, float.MaxValue);
        }

        /// <summary>
        /// Parses text in the option's current data type, clamps it to the bounds and stores it
        /// through manager. For example, with bounds 0 to 10, the text 12 for a plain double stores
        /// 10. Unparseable or overflowing text returns false before anything is stored.
        /// </summary>
        static public bool Submit(Option opt, ChangeManager manager, string text, LogControl control, LcUOptionLock olock, double lowBound, double highBound)
        {
            var success = false;

            try
            {
                VariantData var = opt.GetAsData(olock);
                double d = Parse(text, var.DataType);

                if (d > highBound)
                {
                    d = highBound;
                }
                else if (d < lowBound)
                {
                    d = lowBound;
                }

                switch (var.DataType)
                {
                    case VariantDataType.Double: var = VariantData.FromDouble(d); break;
                    case VariantDataType.DoubleAngle: var = VariantData.FromDoubleAngle(d); break;
                    case VariantDataType.DoubleLength: var = VariantData.FromDoubleLength(d); break;
                }

                success = manager.SetDataAt(opt, var, control);
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }

            return success;
        }

        /// <summary>
        /// Returns the value in stored units: plain doubles as parsed, lengths converted from the
        /// preferred linear unit to meters, and angles from the preferred angular unit to degrees.
        /// Any other type throws a plain Exception, which Submit does not catch.
        /// </summary>
        protected static double Parse(String text, VariantDataType type)
        {
            switch (type)
            {
                case VariantDataType.Double:
                    return Double.Parse(text);
                case VariantDataType.DoubleLength:
                    Units ud = (Units)LcOaUnitProps.GetLinearUnitPref();
                    double d = LcOaUnit.ParseInput(text);
                    d = LcOaUnit.Convert(d, ud, Units.Meters);
                    return d;
                case VariantDataType.DoubleAngle:
                    double angr = LcOaUnit.ParseInput(text);
                    LcOaUnitAngular ang = LcOaUnitProps.GetAngularUnitPref();
                    return LcOaUnit.Convert(angr, ang, LcOaUnitAngular.eDEGREES);
            }
            throw new Exception("Not float");
        }

        #region IFocusedControl Members

        bool IFocusedControl.CommitSelection()
        {
            using(var olock = new LcUOptionLock())
            {
                bool success = false;

                // Uses the range cached by the last Refresh.
                success = Submit(this.Option, this.ChangeManager, MyControl.Text, MyControl, olock, m_min, m_max);

                ChangeManager.SetIsInvalid(this, !success);

                return success;
            }
        }

        #endregion

        /// <summary>
        /// Unit label formats, loaded once on first use and shared by all instances.
        /// </summary>
        private static string s_units_format = null;
        private static string s_velocity_format = null;
        /// <summary>
        /// Bounds used on commit. They start at the full double range and are narrowed by Refresh
        /// when the parent set has a range.
        /// </summary>
        private double m_max = double.MaxValue;
        private double m_min = double.MinValue;
        /// <summary>
        /// Zero means the width has not been measured yet.
        /// </summary>
        private static int s_float_width = 0;
    }
}
