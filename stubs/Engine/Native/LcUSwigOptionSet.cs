// Engine stand-in: the native LcUSwigOptionSet struct (an option set implemented on the managed side); public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 40)]
public struct LcUSwigOptionSet
{
    private long value0, value1;
    // The GC handle of the managed option set the native set calls back into.
    public System.IntPtr m_userdata;
}
