// Engine stand-in: the native LcUExOptionSet (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcUExOptionSet
{
    private long value;
}
