// Engine stand-in: the native engine object LcOmWin32KernelEx (opaque; the wrapper PelvoTor.clr.LcOmWin32KernelEx holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOmWin32KernelEx
{
    private long value;
}
