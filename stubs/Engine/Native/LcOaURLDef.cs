// Engine stand-in: the native LcOaURLDef (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOaURLDef
{
    private long value;
}
