// Engine stand-in: the native LcLColor (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcLColor
{
    private long value;
}
