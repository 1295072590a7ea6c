// Engine stand-in: the native LcUWeakReferenceHandle (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcUWeakReferenceHandle
{
    private long value;
}
