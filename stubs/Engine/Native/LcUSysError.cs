// Engine stand-in: the native LcUSysError struct (the system error channel), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcUSysError
{
    private long value;
}
