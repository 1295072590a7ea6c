// Engine stand-in: the native LcOdpDBDatabaseLinksGlobal (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOdpDBDatabaseLinksGlobal
{
    private long value;
}
