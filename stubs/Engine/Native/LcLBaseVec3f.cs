// Engine stand-in: the native LcLBaseVec3f struct (the base of the 3-vectors (three doubles)), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct LcLBaseVec3f
{
    private long value;
}
