// Engine stand-in: the kernel's edit scope (PelvoTor.clr.LcOpKernel, partial), as the GUI's
// KernelLock calls it. Edits nest: BeginEdit raises the edit count that IsEditing reads (the native
// kernel's int at byte 324), EndEdit lowers it again.
namespace PelvoTor.clr
{
    public partial class LcOpKernel
    {
        public void BeginEdit(string userDesc)
        {
            nwiRuntimeChecks(false);
            unsafe
            {
                ++*(int*)((byte*)NativePtr + 324);
            }
        }

        public void EndEdit()
        {
            nwiRuntimeChecks(false);
            unsafe
            {
                int* count = (int*)((byte*)NativePtr + 324);
                if (*count > 0)
                    --*count;
            }
        }
    }
}
