// Engine stand-in: the native LcRmFrameworkInterfaceNative (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmFrameworkInterfaceNative
{
    private long value;
}
