/*
 * Formats a duration in seconds as localized text. AsTimeMinsSeconds gives minutes and two-decimal
 * seconds. AsTimeHoursMinsSeconds splits whole hours, or days and hours, into a separate upper
 * string and passes the remainder to AsTimeMinsSeconds.
 */
using System;
using System.Globalization;

using PelvoTor.Gui;
using PelvoTor.OdViewDll;

namespace PelvoTor.RoamerGUI
{

    /// <summary>
    /// Reusable time format functions.
    /// </summary>
    public static class TimeFormat
    {
        public const Int64 SECONDS_PER_MINUTE = 60;
        public const Int64 SECONDS_PER_HOUR   = 3600;

        public static void AsTimeHoursMinsSeconds( double time, bool alwaysHasTop, out string lowerText, out string upperText )
        {
            // The cast truncates toward zero; for example, 3725.5 s gives 1 hour with 125.5 s
            // remaining.
            Int64 hours = (Int64)( time ) / SECONDS_PER_HOUR;
            double remainingTime= time - hours * SECONDS_PER_HOUR;
            if ( hours>0 || alwaysHasTop)
            {
                // For example, 90000 s is 25 hours, which becomes 1 day and 1 hour.
                Int64 days = hours / 24;
                if (days > 0)
                {
                    hours-= 24*days;

                    upperText = String.Format( NWString.GetResString("CommonGUI_Days{0}Hours{1}"),days.ToString(), hours.ToString());
                }
                else
                {
                    upperText = String.Format(NWString.GetResString("CommonGUI_Hours{0}"),hours.ToString());
                }
                lowerText = AsTimeMinsSeconds(remainingTime);

            }
            else
            {
                // Under an hour, and without alwaysHasTop, the upper text is empty and the whole
                // time goes to the lower text.
                upperText = "";
                lowerText = AsTimeMinsSeconds(time);
            }   

        } //AsTimeHoursMinsSeconds

	
        

        public static string AsTimeMinsSeconds( double time )
        {
            bool neg = false; 
            if ( time < 0.0 )
            {
                time = -time; //must be a positive number, use neg flag
                neg = true;
            }

            // For example, 125.5 s gives 2 mins and 5.5 secs. Since 5.5 is below 10, a leading
            // native zero digit is added below.
            int mins = (int)( time / 60.0 );
            double secs = time - mins * 60;
            secs = Math.Round( secs, 4 );

            string secsStr = Bridge.FormatLocalizedFloat( secs, 2, false );
            if ( secs < 10.0 )
            {
                //the simple float format cannot add a 0 to floats < 10
                //but we may want this so finish the float format by adding the 0
                secsStr = CultureInfo.CurrentCulture.NumberFormat.NativeDigits[ 0 ] + secsStr;
            }

            string timeStr = ( (String) mins.ToString() + ':' + secsStr );
            if ( neg )
            {
                // The culture's negative sign goes before the minutes, so -65 s starts with the
                // sign and then 1 and a colon.
                timeStr =  CultureInfo.CurrentCulture.NumberFormat.NegativeSign + timeStr;
            }
            return timeStr;

        } //AsTimeMinsSeconds

    }

}
