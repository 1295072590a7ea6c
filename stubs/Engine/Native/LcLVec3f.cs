// Engine stand-in: the native LcLVec3f struct (a 3-component vector of doubles), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct LcLVec3f
{
    private long value;

    // the values, kept in the managed state NativeObjects keeps for the block, so the host API values
    // and the engine stand-in read the same numbers.
    internal sealed class Values
    {
        public double X, Y, Z;
    }
}
