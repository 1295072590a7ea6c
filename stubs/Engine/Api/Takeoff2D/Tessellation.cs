// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Tessellation, the engine's polygon tessellator (a plain
// stand-in: it keeps the contours it is given and yields no triangles).
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class Tessellation
    {
        private TessellationResult m_result = new TessellationResult();

        public void BeginPolygon(TessellationWindingRule rule, bool boundaryOnly)
        {
            m_result = new TessellationResult();
        }

        public void BeginContour(Point3DList points)
        {
        }

        public void EndContour()
        {
        }

        public void EndPolygon()
        {
        }

        public TessellationResult GetResult()
        {
            return m_result;
        }
    }
}
