// Engine stand-in: the native LcOpKeyFrame object: reference-counted base, then the time and the
// interpolate flag the wrapper reads and writes directly (derived key frames start at byte 24).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 24)]
public struct LcOpKeyFrame
{
    [FieldOffset(4)] public int m_ul_ref_count;
    [FieldOffset(8)] public double m_tick;
    [FieldOffset(16)] public sbyte m_interpolate;
}
