// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Point3DList, a list of points handed to and read back from the
// engine's tessellator.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class Point3DList
    {
        private readonly List<Point3D> m_points = new List<Point3D>();

        public void Add(Point3D point)
        {
            m_points.Add(point);
        }

        public int Size()
        {
            return m_points.Count;
        }

        public Point3D ItemAt(int index)
        {
            return m_points[index];
        }
    }
}
