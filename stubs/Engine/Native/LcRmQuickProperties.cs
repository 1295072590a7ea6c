// Engine stand-in: the native LcRmQuickProperties (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmQuickProperties
{
    private long value;
}
