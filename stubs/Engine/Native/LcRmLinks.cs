// Engine stand-in: the native LcRmLinks (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmLinks
{
    private long value;
}
