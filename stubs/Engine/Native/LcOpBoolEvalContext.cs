// Engine stand-in: the native LcOpBoolEvalContext object (opaque; its state, where callers read it back, is kept by NativeObjects).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOpBoolEvalContext
{
    private long value;
}
