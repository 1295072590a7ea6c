// Engine stand-in: the native engine object LcOwViewer (opaque; the wrapper PelvoTor.clr.LcOwViewer holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOwViewer
{
    private long value;
}
