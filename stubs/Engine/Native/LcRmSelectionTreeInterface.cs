// Engine stand-in: the native LcRmSelectionTreeInterface (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmSelectionTreeInterface
{
    private long value;
}
