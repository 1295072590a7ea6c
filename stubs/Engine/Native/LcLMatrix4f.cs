// Engine stand-in: the native LcLMatrix4f struct (a 4x4 matrix of doubles), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 128)]
public struct LcLMatrix4f
{
    private long value;
}
