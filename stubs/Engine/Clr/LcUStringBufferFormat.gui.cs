// Engine stand-in: the localised number formatting of the engine's string buffers
// (PelvoTor.clr.LcUStringBufferFormat, partial), as the GUI calls it: the current culture's digits,
// decimal point and thousands separator.
using System;
using System.Globalization;

namespace PelvoTor.clr
{
    public partial class LcUStringBufferFormat
    {
        public static string FormatLocalizedFloat(double value, int decimalPlaces)
        {
            return FormatLocalizedFloat(value, decimalPlaces, true);
        }

        /// <summary>The value with the given decimal places; thousands separators when groupDigits.</summary>
        public static string FormatLocalizedFloat(double value, int decimalPlaces, bool groupDigits)
        {
            return value.ToString((groupDigits ? "N" : "F") + Math.Max(0, decimalPlaces), CultureInfo.CurrentCulture);
        }

        public static string GetLocalizedThousandSep()
        {
            return CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
        }
    }
}
