using System.Collections.Generic;
using System.Linq;

using Autodesk.Pelvotor.Api;

namespace Pelvotor.Options.UI
{
    // The unit suffixes to use for certain class names.
    //
    // Find which suffix needs to be appended for the given
    // option class name, and return it.
    internal static class ClassnameUnitsSuffix
    {
        // Use a dictionary to hold all of the suffixes.
        static Dictionary<string, string> s_suffixes =
            // key: option class name, value: units suffix
            new Dictionary<string, string> {
                { "factor",              "%" } 
                ,{ "kilobytes",          Application.Resources.GetStringSafe("RoamerGui_Kilobytes") }
                ,{ "megabytes",          Application.Resources.GetStringSafe("RoamerGui_Megabytes") }
                ,{ "megabytes_in_megs",  Application.Resources.GetStringSafe("RoamerGui_Megabytes") }
                ,{ "megabytes_spinner",  Application.Resources.GetStringSafe("RoamerGui_Megabytes") }
                ,{ "minutes_spinner",    Application.Resources.GetStringSafe("GenericGUI_Minutes") }
                ,{ "seconds",            Application.Resources.GetStringSafe("GenericGUI_Seconds") }
            };

        /// <summary>
        /// A known class name returns the suffix in brackets with a leading space, for example
        /// "factor" gives " (%)"; an unknown name returns null, so callers must handle null.
        /// </summary>
        public static string Lookup(string name)
        {
            string postfix;
            // Dictionary lookup is case sensitive and throws on a null name.
            if (s_suffixes.TryGetValue(name, out postfix))
                return " (" + postfix + ")";
            else
                return null;
        }

    }
}
