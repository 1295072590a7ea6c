// Engine stand-in: the native LcOdpDBPropertySetInterface (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOdpDBPropertySetInterface
{
    private long value;
}
