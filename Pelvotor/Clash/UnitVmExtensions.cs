// The program's own RefreshUnits of the unit view models (018's UnitVm, Point3DUnitVm; no file held
// it), written from its callers: after the display units change, the view model tells its bindings
// to read its values again (its converted values are computed from the display units on each read).
using Autodesk.Pelvotor.Gui.Common;

namespace Autodesk.Pelvotor.Clash
{
    internal static class UnitVmExtensions
    {
        public static void RefreshUnits(this UnitVm vm) { vm.Value = vm.Value; }

        public static void RefreshUnits(this Point3DUnitVm vm)
        {
            vm.X.RefreshUnits();
            vm.Y.RefreshUnits();
            vm.Z.RefreshUnits();
        }
    }
}
