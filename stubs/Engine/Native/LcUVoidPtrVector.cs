// Engine stand-in: the native LcUVoidPtrVector struct (a vector of pointers), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct LcUVoidPtrVector
{
    private long value;
}
