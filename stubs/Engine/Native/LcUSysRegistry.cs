// Engine stand-in: the native LcUSysRegistry struct (the system registry helper), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcUSysRegistry
{
    private long value;
}
