// Engine stand-in: the native LcLRotation3f struct (a rotation (quaternion, four doubles)). Opaque to the wrappers; its values live in the
// managed state that NativeObjects keeps for the block (Values), so the host API values and the
// engine stand-in read the same numbers.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 32)]
public struct LcLRotation3f
{
    private long value;

    internal sealed class Values
    {
        public double A, B, C, D = 1;
    }
}
