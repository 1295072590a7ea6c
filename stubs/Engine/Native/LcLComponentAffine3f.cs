// Engine stand-in: the native LcLComponentAffine3f struct (a component affine transform (17 doubles)), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 136)]
public struct LcLComponentAffine3f
{
    private long value;
}
