// Engine stand-in: the native clip plane set (its planes, the linked flag and the current plane), read
// and written in place by PelvoTor.clr.LcOaClipPlaneSet.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct LcOaClipPlaneSet
{
    internal PlaneVector planes;
    internal int current;
    internal uint current_plane;

    [StructLayout(LayoutKind.Sequential)]
    internal struct PlaneVector
    {
        internal LcOaClipPlane** m_start;
        internal LcOaClipPlane** m_finish;
        internal LcOaClipPlane** m_end_of_storage;

        internal int Size()
        {
            return (int)(m_finish - m_start);
        }
    }
}
