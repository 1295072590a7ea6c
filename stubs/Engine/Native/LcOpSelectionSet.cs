// Engine stand-in: the native LcOpSelectionSet object (opaque; its state, where callers read it back, is kept by NativeObjects).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOpSelectionSet
{
    private long value;
}
