// Engine stand-in: the native engine object LcOaPathLink (opaque; the wrapper PelvoTor.clr.LcOaPathLink holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaPathLink
{
    private long value;
}
