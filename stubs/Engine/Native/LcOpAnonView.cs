// Engine stand-in: the native LcOpAnonView (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOpAnonView
{
    private long value;
}
