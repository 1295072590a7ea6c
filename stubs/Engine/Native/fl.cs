// Engine stand-in: the native fl (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct fl
{
    private long value;
}
