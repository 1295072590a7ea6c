// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkUnit, the full names of takeoff units ("Square Meters")
// and the unit a full name stands for.
using System;
using System.Text.RegularExpressions;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcTkUnit
    {
        public static bool GetFullNameByUnit(TakeoffUnits units, out string full_name)
        {
            full_name = Enum.IsDefined(typeof(TakeoffUnits), units)
                ? Regex.Replace(units.ToString(), "(?<=[a-z])(?=[A-Z])", " ") : string.Empty;
            return full_name.Length != 0;
        }

        public static bool GetUnitByDisplayString(string display, ref TakeoffUnits units)
        {
            string text = display;
            if (string.IsNullOrEmpty(text))
                return false;
            foreach (TakeoffUnits candidate in Enum.GetValues(typeof(TakeoffUnits)))
            {
                string name;
                if (GetFullNameByUnit(candidate, out name) && string.Equals(name, text.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    units = candidate;
                    return true;
                }
            }
            return false;
        }
    }
}
