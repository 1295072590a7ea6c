// Engine stand-in: the native LcOpFindSelection object (24 bytes, as the wrapper allocates): an explicit
// path list at byte 0 and a selection at byte 12.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct LcOpFindSelection
{
    public LcOpPathList m_paths;
    public LcOpSelection m_selection;
}
