// Engine stand-in: the native LcUOption struct (the global option store), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcUOption
{
    private long value;
}
