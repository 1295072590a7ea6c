// Engine stand-in: the native LcOpFindSelectionLocator (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOpFindSelectionLocator
{
    private long value;
}
