// Engine stand-in: the native LcRmAutoCAMNative (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmAutoCAMNative
{
    private long value;
}
