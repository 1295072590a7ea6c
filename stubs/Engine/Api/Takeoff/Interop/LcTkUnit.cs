// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkUnit, the short names of takeoff units.
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcTkUnit
    {
        public static bool GetAbbrevByUnit(TakeoffUnits units, out string abbrev)
        {
            switch (units)
            {
                case TakeoffUnits.Meters: abbrev = "m"; break;
                case TakeoffUnits.Feet: abbrev = "ft"; break;
                case TakeoffUnits.SquareMeters: abbrev = "m²"; break;
                case TakeoffUnits.SquareFeet: abbrev = "ft²"; break;
                case TakeoffUnits.CubicMeters: abbrev = "m³"; break;
                case TakeoffUnits.CubicFeet: abbrev = "ft³"; break;
                case TakeoffUnits.Kilograms: abbrev = "kg"; break;
                case TakeoffUnits.Pounds: abbrev = "lb"; break;
                default: abbrev = string.Empty; return false;
            }
            return true;
        }
    }
}
