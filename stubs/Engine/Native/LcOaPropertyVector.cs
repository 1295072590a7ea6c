// Engine stand-in: the native engine object LcOaPropertyVector (opaque; the wrapper PelvoTor.clr.LcOaPropertyVector holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaPropertyVector
{
    private long value;
}
