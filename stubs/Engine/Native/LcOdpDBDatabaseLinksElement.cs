// Engine stand-in: the native LcOdpDBDatabaseLinksElement (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOdpDBDatabaseLinksElement
{
    private long value;
}
