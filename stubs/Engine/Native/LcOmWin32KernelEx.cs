// Engine stand-in: the native LcOmWin32KernelEx (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOmWin32KernelEx
{
    private long value;
}
