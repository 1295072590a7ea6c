// Engine stand-in: the native template instance 'cw' that LcOpAnimSetRefPtr wraps (the decompiler's name for it; opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct cw
{
    private int a, b, c;
}
