// Engine stand-in: the native LcOpModelUnitsChangedEvent object (opaque; 12 bytes: the wrapper reads the old and new units at bytes 4 and 8).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct LcOpModelUnitsChangedEvent
{
    private long value;
}
