// Engine stand-in: the native engine object LcOaFragment (opaque; the wrapper PelvoTor.clr.LcOaFragment holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaFragment
{
    private long value;
}
