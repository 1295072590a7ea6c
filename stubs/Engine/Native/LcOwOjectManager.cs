// Engine stand-in: the native engine object LcOwOjectManager (opaque; the wrapper PelvoTor.clr.LcOwOjectManager holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOwOjectManager
{
    private long value;
}
