// Engine stand-in: the native LcUOptNonemptyStringValidator struct (a non-empty string validator), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct LcUOptNonemptyStringValidator
{
    private long value;
}
