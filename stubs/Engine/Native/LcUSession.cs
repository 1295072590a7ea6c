// Engine stand-in: the native LcUSession struct (the session (product and licence information)), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcUSession
{
    private long value;
}
