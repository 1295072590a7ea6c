// Engine stand-in: the native engine object LcNvViewer (opaque; the wrapper PelvoTor.clr.LcNvViewer holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcNvViewer
{
    private long value;
}
