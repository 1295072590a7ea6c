// Engine stand-in: the native LcRmObjectManipulation (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmObjectManipulation
{
    private long value;
}
