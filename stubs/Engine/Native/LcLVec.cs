// Engine stand-in: the native LcLVec struct (the vector helper class), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcLVec
{
    private long value;
}
