// Engine stand-in: the native LcOpProgress object (opaque; its state, where callers read it back, is kept by NativeObjects).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOpProgress
{
    private long value;
}
