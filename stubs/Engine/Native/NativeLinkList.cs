// Engine stand-in: the native NativeLinkList (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeLinkList
{
    private long value;
}
