// Engine stand-in: the native engine object LcOmWin32KernelViewerEx (opaque; the wrapper PelvoTor.clr.LcOmWin32KernelViewerEx holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOmWin32KernelViewerEx
{
    private long value;
}
