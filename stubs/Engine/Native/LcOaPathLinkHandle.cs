// Engine stand-in: the native LcOaPathLinkHandle (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOaPathLinkHandle
{
    private long value;
}
