// Engine stand-in: the native LcOpKeyFrame struct, a key frame's time and interpolation flag, which
// the older wrapper (036 LcOpKeyFrame) reads and writes in place and the animation stand-in reads
// when a key frame is added; public because the wrappers name it in their members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct LcOpKeyFrame
{
    public double m_tick;
    public sbyte m_interpolate;
}
