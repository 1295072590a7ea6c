// Engine stand-in: the native engine object LcOaBaseVector (opaque; the wrapper PelvoTor.clr.LcOaBaseVector holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaBaseVector
{
    private long value;
}
