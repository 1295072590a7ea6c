// Engine stand-in: the native LcOpAutoLock object (opaque; 16 bytes: the wrapper reads the locked flag at byte 12).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct LcOpAutoLock
{
    private long value;
}
