// Engine stand-in: the native LcOpFindSelection (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOpFindSelection
{
    private long value;
}
