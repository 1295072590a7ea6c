// Engine stand-in: the native LcRmViewpointComments (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmViewpointComments
{
    private long value;
}
