// Engine stand-in: the native LcLBox3f struct (an axis-aligned box (min and max corners, six doubles)), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 48)]
public struct LcLBox3f
{
    private long value;
}
