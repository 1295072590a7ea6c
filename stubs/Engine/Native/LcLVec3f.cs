// Engine stand-in: the native LcLVec3f struct (a 3-component vector of doubles), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct LcLVec3f
{
    private long value;
}
