// Engine stand-in: Autodesk.Pelvotor.Api.Tool, the tools the callers name.
namespace Autodesk.Pelvotor.Api
{
    public enum Tool
    {
        None,
        Select,
        CustomToolPlugin,
        MeasurePoint,
        MeasurePointToPoint,
        MeasurePointToManyPoints,
        MeasurePointString,
        MeasureAccumulatedPoint,
        MeasureAngle,
        MeasureArea,
        MeasureDistance,
        MeasureDistanceBetweenFaces,
        MeasureSinglePoint,
        ParallelAlignedMeasurePoints,
        ParallelAlignedMeasureDistances,
        RedlineText,
        RedlineCloud,
        RedlineEllipse,
        RedlineLine,
        RedlineLineString,
        RedlineArrow,
        RedlinePen,
        RedlineErase,
        RedlineTag
    }
}
