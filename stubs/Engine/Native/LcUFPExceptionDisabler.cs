// Engine stand-in: the native LcUFPExceptionDisabler struct (the floating-point exception disabler), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcUFPExceptionDisabler
{
    private long value;
}
