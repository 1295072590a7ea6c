// Engine stand-in: the native engine object LcOaUnitProps (opaque; the wrapper PelvoTor.clr.LcOaUnitProps holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaUnitProps
{
    private long value;
}
