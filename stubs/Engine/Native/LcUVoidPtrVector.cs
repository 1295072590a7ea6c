// Engine stand-in: the native LcUVoidPtrVector (start, finish and capacity words; the stand-in keeps
// the pointers in NativeObjects state and these words as byte offsets, 4 per entry).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct LcUVoidPtrVector
{
    public int m_start;
    public int m_finish;
    public int m_end;
}
