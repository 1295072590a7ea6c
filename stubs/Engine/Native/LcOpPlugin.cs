// Engine stand-in: the native LcOpPlugin object (opaque; 24 bytes: the wrapper reads its type, caps, name, version and flag fields up to byte 20).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct LcOpPlugin
{
    private long value;
}
