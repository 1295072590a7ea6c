// Engine stand-in: the native NativeNotifyList (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeNotifyList
{
    private long value;
}
