// Engine stand-in: the native LcOpBackground object (176 bytes, as the wrapper allocates) and its style.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 176)]
public struct LcOpBackground
{
    public enum BackgroundStyle { eSTYLE_PLAIN = 0, eSTYLE_GRADUATED = 1, eSTYLE_HORIZON = 2 }

    [FieldOffset(0)] public BackgroundStyle style;
}
