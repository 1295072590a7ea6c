// Engine stand-in: the native template instance 'cv' that LcOpAnimSetVector wraps (the decompiler's name for it; opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct cv
{
    private int a, b, c;
}
