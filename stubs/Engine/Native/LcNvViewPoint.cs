// Engine stand-in: the native engine object LcNvViewPoint (opaque; the wrapper PelvoTor.clr.LcNvViewPoint holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcNvViewPoint
{
    private long value;
}
