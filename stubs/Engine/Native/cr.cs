// Engine stand-in: the native key frame pointer vector ('cr', the decompiler's name for it) that
// LcOpKeyFrameVector and LcOpAnimation's frame list use: start, finish and capacity words. The stand-in
// keeps the frames themselves in NativeObjects state and these words as byte offsets (4 per frame).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct cr
{
    public int m_start;
    public int m_finish;
    public int m_end;
}
