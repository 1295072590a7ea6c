// Engine stand-in: the native template instance 'cq' that LcOpBoolASTNodePtr wraps (the decompiler's name for it; opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct cq
{
    private int a, b, c;
}
