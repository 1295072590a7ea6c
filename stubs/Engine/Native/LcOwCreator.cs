// Engine stand-in: the native engine object LcOwCreator (opaque; the wrapper PelvoTor.clr.LcOwCreator holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOwCreator
{
    private long value;
}
