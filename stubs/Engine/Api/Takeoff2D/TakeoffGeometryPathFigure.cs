// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TakeoffGeometryPathFigure, a path figure (its segments) of a
// sheet's 2D geometry, and whether it is a plain line strip.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class TakeoffGeometryPathFigure
    {
        public List<TakeoffGeometrySegment> Segments { get; } = new List<TakeoffGeometrySegment>();

        public bool IsLineStrip { get; set; }
    }
}
