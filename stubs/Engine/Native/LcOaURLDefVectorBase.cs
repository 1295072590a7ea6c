// Engine stand-in: the native LcOaURLDefVectorBase, a vector of link definitions whose three words
// PelvoTor.clr.LcOaURLDefVectorBase sets and reads itself.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct LcOaURLDefVectorBase
{
    internal int m_m_start;
    internal int m_m_finish;
    internal int m_m_end_of_storage;
}
