// Engine stand-in: the native NativeNameList (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct NativeNameList
{
    private long value;
}
