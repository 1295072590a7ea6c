// Engine stand-in: the native LcLBox3f struct (an axis-aligned box (min and max corners, six doubles)), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 48)]
public struct LcLBox3f
{
    private long value;

    // the values, kept in the managed state NativeObjects keeps for the block, so the host API values
    // and the engine stand-in read the same numbers.
    internal sealed class Values
    {
        public double[] Min = { double.MaxValue, double.MaxValue, double.MaxValue }, Max = { double.MinValue, double.MinValue, double.MinValue };
    }
}
