// Engine stand-in: the native template instance 'cs' that LcOpAnimationVector wraps (the decompiler's name for it; opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct cs
{
    private int a, b, c;
}
