// Engine stand-in: the native LcOpSelectionKeyFrame struct (a key frame of a selection's transform);
// public because the wrappers name it in protected members. Plain: the transform is not computed.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 144)]
public unsafe struct LcOpSelectionKeyFrame
{
    private long value;

    public void GetTransform(LcLTransform3f* transform) { }
}
