// Engine stand-in: the native LcOaURLDefVector, a vector of link definitions whose three words
// PelvoTor.clr.LcOaURLDefVector sets and reads itself.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct LcOaURLDefVector
{
    internal int m_m_start;
    internal int m_m_finish;
    internal int m_m_end_of_storage;
}
