// Engine stand-in: the native LcOpPropertyNode object (opaque; its state, where callers read it back, is kept by NativeObjects).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOpPropertyNode
{
    private long value;
}
