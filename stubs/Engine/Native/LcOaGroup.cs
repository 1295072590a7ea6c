// Engine stand-in: the native engine object LcOaGroup (opaque; the wrapper PelvoTor.clr.LcOaGroup holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaGroup
{
    private long value;
}
