// Engine stand-in: the native LcLRotation3f struct (a rotation (quaternion, four doubles)), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 32)]
public struct LcLRotation3f
{
    private long value;
}
