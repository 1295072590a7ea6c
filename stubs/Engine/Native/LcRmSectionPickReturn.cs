// Engine stand-in: the native LcRmSectionPickReturn (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmSectionPickReturn
{
    private long value;
}
