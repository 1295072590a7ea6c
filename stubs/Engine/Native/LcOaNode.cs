// Engine stand-in: the native engine object LcOaNode (opaque; the wrapper PelvoTor.clr.LcOaNode holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaNode
{
    private long value;
}
