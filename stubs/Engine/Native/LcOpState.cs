// Engine stand-in: the native LcOpState (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOpState
{
    private long value;

    internal enum Access
    {
        Read,
        Write
    }
}
