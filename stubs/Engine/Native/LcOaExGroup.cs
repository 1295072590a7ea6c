// Engine stand-in: the native engine object LcOaExGroup (opaque; the wrapper PelvoTor.clr.LcOaExGroup holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaExGroup
{
    private long value;
}
