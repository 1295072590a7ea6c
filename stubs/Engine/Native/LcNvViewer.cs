// Engine stand-in: the native LcNvViewer (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcNvViewer
{
    private long value;
}
