// Engine stand-in: the native LcLPlane3f struct (a plane (normal and distance, four doubles)), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 32)]
public struct LcLPlane3f
{
    private long value;
}
