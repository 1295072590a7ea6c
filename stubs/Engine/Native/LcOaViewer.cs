// Engine stand-in: the native engine object LcOaViewer (opaque; the wrapper PelvoTor.clr.LcOaViewer holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaViewer
{
    private long value;
}
