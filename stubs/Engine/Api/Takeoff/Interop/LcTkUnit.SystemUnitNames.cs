// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkUnit, the full names of the units of a unit system (the
// workbook's unit lists): those of each unit group, as GetFullNameUnitStrings gives them for one group.
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcTkUnit
    {
        public static void GetFullNameUnitStrings(LcUConstWCharPtrVector names, TakeoffUnitSystem system)
        {
            foreach (TakeoffUnitGroup group in new[] { TakeoffUnitGroup.Length, TakeoffUnitGroup.Area, TakeoffUnitGroup.Volume, TakeoffUnitGroup.Mass })
                GetFullNameUnitStrings(names, system, group, system == TakeoffUnitSystem.eUs_All);
        }
    }
}
