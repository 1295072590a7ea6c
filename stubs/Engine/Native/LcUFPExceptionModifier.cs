// Engine stand-in: the native LcUFPExceptionModifier struct (enables or disables floating-point
// exceptions while it lives), opaque to the wrappers. Public because the wrappers name it in
// protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcUFPExceptionModifier
{
    private long value;

    public enum ModificationMode
    {
        eENABLE = 0,
        eDISABLE = 1,
    }
}
