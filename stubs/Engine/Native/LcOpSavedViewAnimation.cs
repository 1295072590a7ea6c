// Engine stand-in: the native LcOpSavedViewAnimation struct (an animation of saved views); public
// because the wrappers name it in protected members. Plain: the animation it plays is not kept.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 64)]
public unsafe struct LcOpSavedViewAnimation
{
    private long value;

    public void SetAnimation(LcOpAnimView* anim, LcOpState* state) { }
}
