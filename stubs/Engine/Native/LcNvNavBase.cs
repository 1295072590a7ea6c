// Engine stand-in: the native engine object LcNvNavBase (opaque; the wrapper PelvoTor.clr.LcNvNavBase holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcNvNavBase
{
    private long value;
}
