// Engine stand-in: the native LcRmAnimationObserver (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmAnimationObserver
{
    private long value;
}
