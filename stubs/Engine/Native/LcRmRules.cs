// Engine stand-in: the native LcRmRules (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmRules
{
    private long value;
}
