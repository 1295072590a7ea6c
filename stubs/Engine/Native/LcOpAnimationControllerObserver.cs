// Engine stand-in: the native LcOpAnimationControllerObserver object (opaque; its state, where callers read it back, is kept by NativeObjects).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOpAnimationControllerObserver
{
    private long value;
}
