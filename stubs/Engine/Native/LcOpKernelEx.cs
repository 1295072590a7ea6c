// Engine stand-in: the native LcOpKernelEx (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOpKernelEx
{
    private long value;
}
