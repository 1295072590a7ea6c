// Engine stand-in: the native cs (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct cs
{
    private long value;
}
