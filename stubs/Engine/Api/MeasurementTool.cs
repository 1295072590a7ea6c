// Host API stand-in: Autodesk.Pelvotor.Api.MeasurementTool, the names the measure panel gives the measure
// tools it treats apart (its values are the host API's tools).
namespace Autodesk.Pelvotor.Api
{
    public static class MeasurementTool
    {
        public const Tool PointPoint = Tool.MeasurePointToPoint;
        public const Tool AreaVertex = Tool.MeasureArea;
    }
}
