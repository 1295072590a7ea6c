// Engine stand-in: the native engine object LcOmWin32Kernel (opaque; the wrapper PelvoTor.clr.LcOmWin32Kernel holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOmWin32Kernel
{
    private long value;
}
