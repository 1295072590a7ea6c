// Engine stand-in: the native LcOpSavedViewAnimationController object (opaque; 160 bytes, as the wrapper allocates; it reads a flag at byte 116).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 160)]
public struct LcOpSavedViewAnimationController
{
    private long value;
}
