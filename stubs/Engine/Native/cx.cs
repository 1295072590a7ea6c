// Engine stand-in: the native template instance 'cx' that LcOpAnimationObserverVector wraps (the decompiler's name for it; opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct cx
{
    private int a, b, c;
}
