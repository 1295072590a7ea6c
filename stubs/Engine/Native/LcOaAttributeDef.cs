// Engine stand-in: the native engine object LcOaAttributeDef (opaque; the wrapper PelvoTor.clr.LcOaAttributeDef holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaAttributeDef
{
    private long value;
}
