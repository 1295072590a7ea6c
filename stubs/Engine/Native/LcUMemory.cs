// Engine stand-in: the native memory facility LcUMemory; callers name its alignment enum, the default
// alignment under several names.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcUMemory
{
    private long value;

    internal enum Alignment
    {
        eDEFAULT = 1,
        kDefault = eDEFAULT,
        eALIGN_DEFAULT = eDEFAULT,
    }
}
