// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkPolygonWalkUtility, the options of the engine's polygon
// reconstruction (2D takeoff areas): their paths and default.
namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcTkPolygonWalkUtility
    {
        public const string MaxPointNumOfPolygonOptionString = "tools.quantification.polygon_walk.max_points";
        public const string ToleranceOptionString = "tools.quantification.polygon_walk.tolerance";
        public const int DefaultMaxPointNumOfPolygon = 1000;
    }
}
