// Host API stand-in: Autodesk.Pelvotor.Api.Bim360.ResourceType, the kinds of BIM 360 resource.
namespace Autodesk.Pelvotor.Api.Bim360
{
    public enum ResourceType
    {
        Model,
        MergedModel,
        AggregatedModel,
        Snapshot,
    }
}
