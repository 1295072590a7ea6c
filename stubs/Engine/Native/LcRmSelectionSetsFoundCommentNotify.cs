// Engine stand-in: the native LcRmSelectionSetsFoundCommentNotify (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmSelectionSetsFoundCommentNotify
{
    private long value;
}
