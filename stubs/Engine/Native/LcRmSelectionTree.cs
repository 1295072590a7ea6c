// Engine stand-in: the native LcRmSelectionTree (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmSelectionTree
{
    private long value;
}
