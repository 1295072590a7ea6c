// Engine stand-in: the native LcUResourceSectionHandle struct (an iterator over the entries of a resource section), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct LcUResourceSectionHandle
{
    private long value;
}
