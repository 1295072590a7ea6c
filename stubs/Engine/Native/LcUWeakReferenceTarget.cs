// Engine stand-in: the native LcUWeakReferenceTarget (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcUWeakReferenceTarget
{
    private long value;
}
