// Engine stand-in: the native clip plane. PelvoTor.clr.LcOaClipPlane reads and writes the enable flag
// (first word), the alignment and the base distance in place.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct LcOaClipPlane
{
    internal int enable;
    internal int alignment;
    internal double base_dist;
    internal double plane_dist;
}
