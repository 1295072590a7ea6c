// Engine stand-in: the native LcOaModelItem (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOaModelItem
{
    private long value;
}
