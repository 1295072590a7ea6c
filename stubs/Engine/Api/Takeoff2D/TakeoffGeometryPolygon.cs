// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TakeoffGeometryPolygon, a polygon (its points) found in or
// handed to the engine's 2D polygon finder (auto poly, bucket fill).
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class TakeoffGeometryPolygon
    {
        public List<Point2D> Points { get; set; } = new List<Point2D>();
    }
}
