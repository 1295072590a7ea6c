// Engine stand-in: the native engine object LcOmViewer (opaque; the wrapper PelvoTor.clr.LcOmViewer holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOmViewer
{
    private long value;
}
