// Engine stand-in: the native LcRmUtils; the selection resolution is the engine default (0).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmUtils
{
    private long value;

    public static int GetSelectionResolution()
    {
        return 0;
    }
}
