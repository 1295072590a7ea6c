// Engine stand-in: the native LcRmSelectionTreeInterfaces (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmSelectionTreeInterfaces
{
    private long value;
}
