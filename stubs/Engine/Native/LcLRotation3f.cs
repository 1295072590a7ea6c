// Engine stand-in: the native LcLRotation3f struct (a rotation (quaternion, four doubles)), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 32)]
public struct LcLRotation3f
{
    private long value;

    // the values, kept in the managed state NativeObjects keeps for the block, so the host API values
    // and the engine stand-in read the same numbers.
    internal sealed class Values
    {
        public double A, B, C, D = 1;
    }
}
