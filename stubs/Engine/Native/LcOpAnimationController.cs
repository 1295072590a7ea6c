// Engine stand-in: the native LcOpAnimationController object (opaque; its state, where callers read it back, is kept by NativeObjects).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOpAnimationController
{
    private long value;
}
