// Engine stand-in: the native LcLBox3f struct (an axis-aligned box (two positions)). Opaque to the wrappers; its values live in the
// managed state that NativeObjects keeps for the block (Values), so the host API values and the
// engine stand-in read the same numbers.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 48)]
public struct LcLBox3f
{
    private long value;

    internal sealed class Values
    {
        public double[] Min = { double.MaxValue, double.MaxValue, double.MaxValue }, Max = { double.MinValue, double.MinValue, double.MinValue };
    }
}
