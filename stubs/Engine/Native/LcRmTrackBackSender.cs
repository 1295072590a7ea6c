// Engine stand-in: the native LcRmTrackBackSender (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmTrackBackSender
{
    private long value;
}
