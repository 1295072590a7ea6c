// Engine stand-in: the native LcUOptionLock struct (a lock on the option store), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct LcUOptionLock
{
    private long value;
}
