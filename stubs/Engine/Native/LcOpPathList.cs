// Engine stand-in: the native LcOpPathList (a path vector: start, finish and capacity words, kept as
// byte offsets by the stand-in).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct LcOpPathList
{
    public int m_start;
    public int m_finish;
    public int m_end;
}
