// Engine stand-in: the native LcUOptValueEnabler struct (an option that enables others by value), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct LcUOptValueEnabler
{
    private long value;
}
