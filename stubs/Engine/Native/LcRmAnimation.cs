// Engine stand-in: the native LcRmAnimation (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmAnimation
{
    private long value;
}
