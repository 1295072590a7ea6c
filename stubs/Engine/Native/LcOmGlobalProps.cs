// Engine stand-in: the native engine object LcOmGlobalProps (opaque; the wrapper PelvoTor.clr.LcOmGlobalProps holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOmGlobalProps
{
    private long value;
}
