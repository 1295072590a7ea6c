// Engine stand-in: the native engine object LcOaPartition (opaque; the wrapper PelvoTor.clr.LcOaPartition holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaPartition
{
    private long value;
}
