// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TakeoffPickGeometryResult, the 2D geometry (path figures)
// picked under the cursor.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class TakeoffPickGeometryResult
    {
        public List<TakeoffGeometryPathFigure> PathFigures { get; } = new List<TakeoffGeometryPathFigure>();
    }
}
