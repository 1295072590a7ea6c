// Engine stand-in: the native LcRmMeasureTools (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmMeasureTools
{
    private long value;
}
