// Engine stand-in: the native LcOpUserPropertyEvent object (opaque; its state, where callers read it back, is kept by NativeObjects).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOpUserPropertyEvent
{
    private long value;
}
