// Engine stand-in: the native LcRmSelectionTreeManager (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmSelectionTreeManager
{
    private long value;
}
