// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkUnit, the full names of the units of a unit system (the
// workbook's unit lists).
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcTkUnit
    {
        public static void GetFullNameUnitStrings(LcUConstWCharPtrVector names, TakeoffUnitSystem system)
        {
            var metric = new[] { TakeoffUnits.Meters, TakeoffUnits.SquareMeters, TakeoffUnits.CubicMeters, TakeoffUnits.Kilograms };
            var imperial = new[] { TakeoffUnits.Feet, TakeoffUnits.SquareFeet, TakeoffUnits.CubicFeet, TakeoffUnits.Pounds };
            if (system != TakeoffUnitSystem.Imperial)
                foreach (TakeoffUnits unit in metric)
                    AddFullName(names, unit);
            if (system != TakeoffUnitSystem.Metric)
                foreach (TakeoffUnits unit in imperial)
                    AddFullName(names, unit);
        }

        private static void AddFullName(LcUConstWCharPtrVector names, TakeoffUnits unit)
        {
            string name;
            if (GetFullNameByUnit(unit, out name))
                names.PushBack(name);
        }
    }
}
