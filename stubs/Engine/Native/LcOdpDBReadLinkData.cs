// Engine stand-in: the native LcOdpDBReadLinkData (opaque; the engine is not in the files). Public because the
// program's public wrappers hand out pointers to it.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOdpDBReadLinkData
{
    private long value;
}
