// Engine stand-in: the native LcOpBoolEval object (opaque) and its operator type.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOpBoolEval
{
    public enum OpType { eAND = 0, eOR = 1 }

    private long value;
}
