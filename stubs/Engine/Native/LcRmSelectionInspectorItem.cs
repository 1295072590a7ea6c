// Engine stand-in: the native LcRmSelectionInspectorItem (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmSelectionInspectorItem
{
    private long value;
}
