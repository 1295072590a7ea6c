// Engine stand-in: the search directory of the entry a resource section is at
// (PelvoTor.clr.LcUResourceSectionHandle, partial), as 035's property name sets ask for it to know
// whether a set is writable and where it is saved.
using static NativeMethods;

namespace PelvoTor.clr
{
    public partial class LcUResourceSectionHandle
    {
        public unsafe LcUResource.SearchDir GetCurrentSearchDir()
        {
            nwiRuntimeChecks(false);
            var which = (LcUResource.SearchDir)__NWUNITS__clrwrappers_LcUResourceSectionHandle_GetCurrentSearchDir(NativePtr);
            System.GC.KeepAlive(this);
            return which;
        }
    }
}
