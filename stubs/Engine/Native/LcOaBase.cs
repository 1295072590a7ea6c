// Engine stand-in: the native engine object LcOaBase (opaque; the wrapper PelvoTor.clr.LcOaBase holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaBase
{
    private long value;
}
