// Engine stand-in: the native LcUExOptionSet struct (an extended (definable) option set), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 40)]
public struct LcUExOptionSet
{
    private long value;
}
