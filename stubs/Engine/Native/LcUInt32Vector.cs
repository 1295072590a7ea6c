// Engine stand-in: the native LcUInt32Vector struct (a vector of 32-bit integers), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct LcUInt32Vector
{
    private long value;
}
