// Engine stand-in: the native LcRmSelectionSetsCommentsSet (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmSelectionSetsCommentsSet
{
    private long value;
}
