// Engine stand-in: the native LcAnCameraAnim object, opaque to the wrappers (its state, where callers read
// it back, is kept by NativeObjects); public because the wrappers name it in their members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcAnCameraAnim
{
    private long value;
}
