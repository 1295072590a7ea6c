// Engine stand-in: the native LcOpAnimBase object (the reference-counted base of animations and sets;
// the count sits at byte 4, where LcOpAnimSet.AddAnimation bumps it).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 28)]
public struct LcOpAnimBase
{
    [FieldOffset(4)] public int m_ul_ref_count;
}
