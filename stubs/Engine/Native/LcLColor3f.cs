// Engine stand-in: the native LcLColor3f struct (a colour (three doubles)). Opaque to the wrappers; its values live in the
// managed state that NativeObjects keeps for the block (Values), so the host API values and the
// engine stand-in read the same numbers.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct LcLColor3f
{
    private long value;

    internal sealed class Values
    {
        public double R, G, B;
    }
}
