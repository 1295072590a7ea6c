// Engine stand-in: the native engine object LcNvNavDriver (opaque; the wrapper PelvoTor.clr.LcNvNavDriver holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcNvNavDriver
{
    private long value;
}
