// Engine stand-in: the native LcOpSelectionSet (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOpSelectionSet
{
    private long value;
}
