// Engine stand-in: the native LcUOptFloatRangeValidator struct (a float range validator), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 32)]
public struct LcUOptFloatRangeValidator
{
    private long value;
}
