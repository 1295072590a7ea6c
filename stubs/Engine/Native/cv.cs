// Engine stand-in: the native cv (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct cv
{
    private long value;
}
