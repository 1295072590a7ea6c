// Engine stand-in: the native LcOpAnimation struct (an animation of key frames); public because the
// wrappers name it in protected members. Key frames added are kept in order.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 64)]
public unsafe struct LcOpAnimation
{
    private long value;

    private sealed class Frames { public readonly System.Collections.Generic.List<System.IntPtr> Items = new System.Collections.Generic.List<System.IntPtr>(); }

    public void AddKeyFrameOwn(LcOpKeyFrame* frame)
    {
        fixed (LcOpAnimation* self = &this)
            NativeObjects.State<Frames>(self).Items.Add((System.IntPtr)frame);
    }
}
