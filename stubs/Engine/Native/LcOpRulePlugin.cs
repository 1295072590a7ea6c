// Engine stand-in: the native LcOpRulePlugin (opaque) and its parameter definition.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LcOpRulePlugin
{
    private long value;

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ParamDef
    {
        private long value;
    }
}
