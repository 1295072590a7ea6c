// Engine stand-in: the native LcLUnitVec3f struct (a unit 3-vector of doubles), opaque to the wrappers (its values are kept as an LcLVec3f's, LcLVec3f.Values); public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct LcLUnitVec3f
{
    private long value;
}
