// Engine stand-in: the native LcOpKernel object. The stand-in kernel holds no model: it is empty, and
// nothing is modified or can be revoked.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOpKernel
{
    private long value;

    public int Empty() { return 1; }
    public int RevokeOk() { return 0; }
    public int Modified() { return 0; }
}
