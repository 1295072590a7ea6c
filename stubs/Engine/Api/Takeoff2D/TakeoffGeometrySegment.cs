// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TakeoffGeometrySegment, a segment (its points) of a path figure
// of a sheet's 2D geometry.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class TakeoffGeometrySegment
    {
        public List<Point2D> Points { get; } = new List<Point2D>();
    }
}
