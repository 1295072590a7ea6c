// Engine stand-in: the native LcUWideString struct (a wide string), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcUWideString
{
    private long value;
}
