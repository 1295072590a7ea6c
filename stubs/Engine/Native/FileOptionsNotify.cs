// Engine stand-in: the native FileOptionsNotify (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct FileOptionsNotify
{
    private long value;
}
