// Engine stand-in: the native engine object LcOaAttribute (opaque; the wrapper PelvoTor.clr.LcOaAttribute holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaAttribute
{
    private long value;
}
