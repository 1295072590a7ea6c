// Engine stand-in: the native LcOpBoolLineItemSet object (opaque; its state, where callers read it back, is kept by NativeObjects).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOpBoolLineItemSet
{
    private long value;
}
