// Engine stand-in: the native engine object LcOaFragPath (opaque; the wrapper PelvoTor.clr.LcOaFragPath holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaFragPath
{
    private long value;
}
