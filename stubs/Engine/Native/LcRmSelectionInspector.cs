// Engine stand-in: the native LcRmSelectionInspector (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmSelectionInspector
{
    private long value;
}
