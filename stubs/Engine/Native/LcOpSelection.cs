// Engine stand-in: the native LcOpSelection object (12 bytes, as the wrapper allocates): the start,
// finish and capacity words of its path vector. The stand-in keeps the paths in NativeObjects state and
// these words as byte offsets (4 per path).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct LcOpSelection
{
    public int m_start;
    public int m_finish;
    public int m_end;
}
