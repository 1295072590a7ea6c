// Engine stand-in: the native LcUWideString (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcUWideString
{
    private long value;
}
