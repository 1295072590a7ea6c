// Engine stand-in: the native LcUStringBufferFormat struct (the number/string formatting helper), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcUStringBufferFormat
{
    private long value;
}
