// Engine stand-in: the native LcOpCameraKeyFrame struct (a camera key frame); public because the
// wrappers name it in protected members. It keeps the focal distance set on it.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 64)]
public struct LcOpCameraKeyFrame
{
    private double m_focal_distance;
    private int m_has_focal_distance;

    public double GetFocalDistance() { return m_focal_distance; }

    public void SetFocalDistance(double dist)
    {
        m_focal_distance = dist;
        m_has_focal_distance = 1;
    }

    public bool HasFocalDistance() { return m_has_focal_distance != 0; }
}
