// Engine stand-in: the native LcUResource struct (the resource store: strings and data directories),
// opaque to the wrappers. Public because the wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcUResource
{
    private long value;

    public enum SearchDir
    {
        eDIR_USER = 0,
        eDIR_LOCAL = 1,
        eDIR_PROJECT = 2,
        eDIR_SITE = 3,
        eDIR_APP = 4,
        eDIR_INSTALL = 5,
        eDIR_USER_APP_SHARED = 6,
        eDIR_USER_INHERIT = 7,
        eDIR_LOCAL_INHERIT = 8,
        eNUM_DIRS = 9,
    }
}
