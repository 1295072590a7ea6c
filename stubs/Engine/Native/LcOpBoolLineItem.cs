// Engine stand-in: the native LcOpBoolLineItem object (12 bytes, as the wrapper allocates): the
// negation, bracket and operator settings of one line of a boolean expression.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct LcOpBoolLineItem
{
    public byte negated;
    public byte open_bracket;
    public byte closed_bracket;
    public byte has_operator;
    public LcOpBoolEval.OpType op;
}
