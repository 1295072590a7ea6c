// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TessellationResult, the triangles (indices into a point list)
// and the edge loops the tessellator yields.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class TessellationResult
    {
        private readonly List<PelvoTor.clr.LcUInt32Vector> m_triangles = new List<PelvoTor.clr.LcUInt32Vector>();
        private readonly List<PelvoTor.clr.LcUInt32Vector> m_edge_loops = new List<PelvoTor.clr.LcUInt32Vector>();

        public int TriangleNum { get { return m_triangles.Count; } }

        public Point3DList TrianglePointList { get; } = new Point3DList();

        public PelvoTor.clr.LcUInt32Vector GetTriangleAtIndex(int index)
        {
            return m_triangles[index];
        }

        public int EdgeLoopNum { get { return m_edge_loops.Count; } }

        public Point3DList EdgePointList { get; } = new Point3DList();

        public PelvoTor.clr.LcUInt32Vector GetEdgeLoopAtIndex(int index)
        {
            return m_edge_loops[index];
        }

        internal void AddTriangle(Point3D a, Point3D b, Point3D c)
        {
            m_triangles.Add(Indices(TrianglePointList, new[] { a, b, c }));
        }

        internal void AddEdgeLoop(IEnumerable<Point3D> points)
        {
            m_edge_loops.Add(Indices(EdgePointList, points));
        }

        private static PelvoTor.clr.LcUInt32Vector Indices(Point3DList list, IEnumerable<Point3D> points)
        {
            var indices = new PelvoTor.clr.LcUInt32Vector();
            foreach (Point3D point in points)
            {
                indices.PushBack(list.Size());
                list.Add(point);
            }
            return indices;
        }
    }
}
