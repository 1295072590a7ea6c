// Engine stand-in: the native LcLMatrix3f struct (a 3x3 matrix of doubles), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 72)]
public struct LcLMatrix3f
{
    private long value;
}
