// Engine stand-in: the native LcUOptCompositeValidator struct (a validator made of several
// validators); public because the wrappers name it in protected members. Plain: the validators added
// are not run.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
public unsafe struct LcUOptCompositeValidator
{
    private long value;

    public void AddValidator(LcUOptionValidator* validator) { }
}
