using System;
using System.Globalization;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui
{
    using PelvoTor.clr;
    using LcUStringBufferFormat = PelvoTor.clr.LcUStringBufferFormat;
    /// <summary>
    /// Methods for formatting animation times.
    /// </summary>
    public static class TimeFormat
    {
        public const Int64 SECONDS_PER_MINUTE = 60; 
        public const Int64 SECONDS_PER_HOUR = 3600;

        /// <summary>
        /// Converts a serconds from the start animation into a formattet string describing a timecode of the form hours:min:secs.
        /// </summary>
        /// <param name="time">Seconds from the start animation.</param>
        /// <param name="alwaysHasTop">Display propperly even with "empty" strings.</param>
        /// <param name="lowerText">The lower text output.</param>
        /// <param name="upperText">The upper text output.</param>
        public static void AsTimeHoursMinsSeconds(double time, bool alwaysHasTop, out string lowerText, out string upperText)
        {
            // The cast truncates toward zero, so negative times give hours 0 or below and fall
            // into the minutes-only branch unless alwaysHasTop is set.
            Int64 hours = (Int64)(time / SECONDS_PER_HOUR);
            double seconds = time - hours * SECONDS_PER_HOUR;

            // Non-short-circuit OR; both operands are plain values, so it behaves like ||.
            if ((hours > 0) | alwaysHasTop)
            {
                // Example: 90000 seconds gives 25 hours, so days 1 and hours 1, with 3600 seconds
                // left for the lower text.
                Int64 days = hours / 24;
                if (days > 0)
                {
                    hours -= (days * 24);
                    upperText = string.Format(Application.Resources.GetStringSafe("GenericGUI_Days{0}Hours{1}"), days.ToString(), hours.ToString());
                }
                else
                {
                    upperText = string.Format(Application.Resources.GetStringSafe("GenericGUI_Hours{0}"), hours.ToString());
                }

                // Uses the remainder after whole hours, while the other branch passes the full
                // time since it is under an hour.
                lowerText = AsTimeMinsSeconds(seconds);
            }
            else
            {
                upperText = "";
                lowerText = AsTimeMinsSeconds(time);
            }
        }

        /// <summary>
        /// Converts a serconds from the start animation into a formattet string describing a timecode of the form min:secs.
        /// </summary>
        /// <param name="time">Seconds from the start animation.</param>
        public static string AsTimeMinsSeconds(double time)
        {
            bool negative = false;
            if (time < 0.0)
            {
                time = -time;
                negative = true;
            }

            // Example: 125.5 gives mins 2 and secs 5.5, shown as "2:05.50" with two decimals.
            int mins = (int) (time / SECONDS_PER_MINUTE);
            double secs = (time - mins * SECONDS_PER_MINUTE);
            // Rounding first stops float noise such as 9.99999 from changing the padding test; a
            // value near 60 can still round to "60.00".
            secs = Math.Round(secs, 4);
            string strSec = LcUStringBufferFormat.FormatLocalizedFloat(secs, 2, false);
            // Pads with the culture's native zero digit so single-digit seconds keep two places
            // before the decimal point.
            if (secs < 10) strSec = CultureInfo.CurrentCulture.NumberFormat.NativeDigits[0] + strSec; // Add the zero front of them if less than ten.
            
            string s = mins.ToString() + ":" + strSec;
            // The culture's negative sign goes in front of the whole "m:ss" string, so -65 gives
            // "-1:05.00".
            if (negative) s = CultureInfo.CurrentCulture.NumberFormat.NegativeSign + s;
            return s;
        }
    }
}
