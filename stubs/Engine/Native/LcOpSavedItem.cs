// Engine stand-in: the native LcOpSavedItem (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOpSavedItem
{
    private long value;
}
