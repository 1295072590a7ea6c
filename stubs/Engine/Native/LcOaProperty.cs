// Engine stand-in: the native engine object LcOaProperty (opaque; the wrapper PelvoTor.clr.LcOaProperty holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaProperty
{
    private long value;
}
