// Engine stand-in: the native LcOpKernelEx object; the current saved view it is given is kept in
// NativeObjects state.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 844)]
public unsafe struct LcOpKernelEx
{
    private long value;

    public void SetCurrentSavedView(LcOpSavedItem* view)
    {
        fixed (LcOpKernelEx* self = &this)
            NativeObjects.State<NativeMethods.Box<System.IntPtr>>(self).Value = (System.IntPtr)view;
    }
}
