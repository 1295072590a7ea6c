// Engine stand-in: the unit conversions, printing and parsing the engine's LcOaUnit offers the GUI
// (PelvoTor.clr.LcOaUnit, partial), as the newer GUI code calls them. The host API's Units keep the
// engine's linear unit order (LcOaUnit.Linear), so one is cast to the other. Values print with the
// decimal places preference in the current culture; abbreviations are the plain unit symbols.
using System;
using System.Globalization;

namespace PelvoTor.clr
{
    public partial class LcOaUnit
    {
        private static readonly string[] s_linearAbbreviations = { "m", "cm", "mm", "ft", "in", "yd", "km", "mi", "\u00b5m", "mil", "\u00b5in" };
        private static readonly string[] s_angularAbbreviations = { "\u00b0", "rad" };

        public static double Convert(double v, Autodesk.Pelvotor.Api.Units from, Autodesk.Pelvotor.Api.Units to)
        {
            return Convert(v, (Linear)from, (Linear)to);
        }

        public static void PrettyPrint(double value, Linear units, out string text)
        {
            text = value.ToString("F" + Math.Max(0, LcOaUnitProps.GetDecimalPlacesPref()), CultureInfo.CurrentCulture);
        }

        public static void PrettyPrint(double value, Autodesk.Pelvotor.Api.Units units, out string text)
        {
            PrettyPrint(value, (Linear)units, out text);
        }

        public static void PrettyPrint(double value, Angular units, out string text)
        {
            text = value.ToString("F" + Math.Max(0, LcOaUnitProps.GetDecimalPlacesPref()), CultureInfo.CurrentCulture);
        }

        public static void GetUnitAbbreviation(Linear units, LinearDisplayFormat format, out string abbreviation)
        {
            int i = (int)units;
            abbreviation = i >= 0 && i < s_linearAbbreviations.Length ? s_linearAbbreviations[i] : string.Empty;
        }

        public static void GetUnitAbbreviation(Autodesk.Pelvotor.Api.Units units, LinearDisplayFormat format, out string abbreviation)
        {
            GetUnitAbbreviation((Linear)units, format, out abbreviation);
        }

        public static void GetUnitAbbreviation(Angular units, AngularDisplayFormat format, out string abbreviation)
        {
            int i = (int)units;
            abbreviation = i >= 0 && i < s_angularAbbreviations.Length ? s_angularAbbreviations[i] : string.Empty;
        }

        /// <summary>A number typed by the user (decimal or fraction, current culture); NaN if none.</summary>
        public static double ParseInput(string text)
        {
            return ParseDecimalOrFraction(text);
        }

        /// <summary>"2.5", "3/4" or "1 1/2" as a number; NaN if the text is neither.</summary>
        public static double ParseDecimalOrFraction(string text)
        {
            if (text == null)
                return double.NaN;
            text = text.Trim();
            double value;
            if (double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value))
                return value;
            string[] parts = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            double whole = 0;
            string fraction = parts.Length == 2 ? parts[1] : parts.Length == 1 ? parts[0] : null;
            if (parts.Length == 2 && !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.CurrentCulture, out whole))
                return double.NaN;
            string[] nd = fraction == null ? new string[0] : fraction.Split('/');
            double n, d;
            if (nd.Length != 2 || !double.TryParse(nd[0], NumberStyles.Float, CultureInfo.CurrentCulture, out n)
                || !double.TryParse(nd[1], NumberStyles.Float, CultureInfo.CurrentCulture, out d) || d == 0)
                return double.NaN;
            return whole < 0 ? whole - n / d : whole + n / d;
        }
    }
}
