// Engine stand-in: the native LcLAffine3f struct (an affine transform (3x3 matrix and translation)), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 96)]
public struct LcLAffine3f
{
    private long value;
}
