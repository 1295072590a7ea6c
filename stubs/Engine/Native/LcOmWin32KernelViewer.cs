// Engine stand-in: the native engine object LcOmWin32KernelViewer (opaque; the wrapper PelvoTor.clr.LcOmWin32KernelViewer holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOmWin32KernelViewer
{
    private long value;
}
