// Engine stand-in: the native LcOpShadFragTransformElement object (opaque; its state, where callers read it back, is kept by NativeObjects).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public partial struct LcOpShadFragTransformElement
{
    private long value;
}
