// Engine stand-in: the native engine object LcNvCamera (opaque; the wrapper PelvoTor.clr.LcNvCamera holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcNvCamera
{
    private long value;
}
