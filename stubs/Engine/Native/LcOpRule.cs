// Engine stand-in: the native LcOpRule (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOpRule
{
    private long value;
}
