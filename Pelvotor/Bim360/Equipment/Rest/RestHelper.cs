/*
 * Small parsers for REST field text: a fixed-format UTC timestamp to local time, "true"/"false"
 * text or an int to a bool, and numeric text to an int.
 */
using System;
using System.Globalization;

namespace Autodesk.Pelvotor.Bim360.Equipment.Rest
{
    public class RestHelper
    {
        public static DateTime? ParseDateTimeFromRest(string dateTimeString)
        {
            if (string.IsNullOrEmpty(dateTimeString))
            {
                return null;
            }
            // The text must match "yyyy-MM-dd HH:mm:ss" exactly; it is read as UTC and converted
            // to the machine's local zone, and any other shape throws FormatException.
            return DateTime.ParseExact(dateTimeString, "yyyy-MM-dd HH:mm:ss", null, DateTimeStyles.AssumeUniversal).ToLocalTime();
        }

        public static bool? ParseBoolFromRest(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            // Convert.ToBoolean accepts only "True" or "False" in any case; "1" or "0" throw,
            // which is why numeric flags go through the int overload.
            return Convert.ToBoolean(value);
        }

        public static bool ParseBoolFromRest(int value)
        {
            return Convert.ToBoolean(value);
        }

        public static int ParseIntFromRest(string input)
        {
            // Null text gives 0; non-numeric text throws FormatException.
            return Convert.ToInt32(input);
        }
    }
}
