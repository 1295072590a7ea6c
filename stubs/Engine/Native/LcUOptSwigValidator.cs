// Engine stand-in: the native LcUOptSwigValidator struct (a validator implemented on the managed side), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct LcUOptSwigValidator
{
    private long value;
}
