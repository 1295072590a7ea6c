// Engine stand-in: the native engine object LcNvNavigator (opaque; the wrapper PelvoTor.clr.LcNvNavigator holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcNvNavigator
{
    private long value;
}
