// Engine stand-in: the native LcOdpDBLinks (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct LcOdpDBLinks
{
    private long value;
}
