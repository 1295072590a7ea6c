// Engine stand-in: the native LcUError struct (the error channel), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcUError
{
    private long value;
}
