// Engine stand-in: the native LcRmAnimationListener (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcRmAnimationListener
{
    private long value;
}
