// Engine stand-in: the native LcOpCollisionObserversList object (opaque; its state, where callers read it back, is kept by NativeObjects).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOpCollisionObserversList
{
    private long value;
}
