// Engine stand-in: LcTkUnit (partial), the full names of the units a unit group offers in a unit system (with
// otherSystems, those of every system).
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcTkUnit
    {
        public static void GetFullNameUnitStrings(LcUConstWCharPtrVector names, TakeoffUnitSystem system, TakeoffUnitGroup group, bool otherSystems)
        {
            foreach (TakeoffUnitSystem s in new[] { TakeoffUnitSystem.Metric, TakeoffUnitSystem.Imperial })
            {
                if (s != system && !otherSystems)
                    continue;
                TakeoffUnits units = ConvertNWUnitsToTakeoffUnits(s == TakeoffUnitSystem.Imperial ? Units.Feet : Units.Meters, group);
                string name;
                if (units != TakeoffUnits.NoUnits && GetFullNameByUnit(units, out name) && !names.Contains(name))
                    names.Add(name);
            }
        }
    }
}
