// Engine stand-in: the native LcLTransform3f (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct LcLTransform3f
{
    private long value;
}
