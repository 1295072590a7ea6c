// Engine stand-in: the native engine object LcOaUnitState (opaque; the wrapper PelvoTor.clr.LcOaUnitState holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaUnitState
{
    private long value;
}
