// Engine stand-in: the native LcOpNotify (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOpNotify
{
    private long value;
}
