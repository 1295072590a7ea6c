// Engine stand-in: the native LcUOptInt32RangeValidator struct (an Int32 range validator), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct LcUOptInt32RangeValidator
{
    private long value;
}
