// Engine stand-in: the native LcOpSelection (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOpSelection
{
    private long value;
}
