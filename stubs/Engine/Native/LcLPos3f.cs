// Engine stand-in: the native LcLPos3f struct (a position: three doubles); public because the
// wrappers name it in protected members. Pelvotor/std/Module1.cs adds
// its members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
public partial struct LcLPos3f
{
    // the values, kept in the managed state NativeObjects keeps for the block, so the host API values
    // and the engine stand-in read the same numbers.
    internal sealed class Values
    {
        public double X, Y, Z;
    }
}
