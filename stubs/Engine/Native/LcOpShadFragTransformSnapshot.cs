// Engine stand-in: the native LcOpShadFragTransformSnapshot object (opaque; its state, where callers read it back, is kept by NativeObjects).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOpShadFragTransformSnapshot
{
    private long value;
}
