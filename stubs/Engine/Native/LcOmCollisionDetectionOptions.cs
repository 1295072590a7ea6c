// Engine stand-in: the native LcOmCollisionDetectionOptions (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOmCollisionDetectionOptions
{
    private long value;
}
