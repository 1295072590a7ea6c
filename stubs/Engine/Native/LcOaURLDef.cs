// Engine stand-in: the native engine object LcOaURLDef (opaque; the wrapper PelvoTor.clr.LcOaURLDef holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaURLDef
{
    private long value;
}
