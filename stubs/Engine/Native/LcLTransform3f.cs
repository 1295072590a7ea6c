// Engine stand-in: the native LcLTransform3f struct (a transform (type tag, affine part and translation)), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 104)]
public struct LcLTransform3f
{
    private long value;
}
