// Engine stand-in: the native LcGrFileDesc object, opaque to the wrappers (its state, where callers read
// it back, is kept by NativeObjects); public because the wrappers name it in their members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcGrFileDesc
{
    private long value;
}
