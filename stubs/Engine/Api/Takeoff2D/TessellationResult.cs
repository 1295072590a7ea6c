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
    }
}
