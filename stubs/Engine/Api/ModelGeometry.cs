// Host API stand-in: Autodesk.Pelvotor.Api.ModelGeometry, the geometry of a model item.
namespace Autodesk.Pelvotor.Api
{
    public class ModelGeometry
    {
    }
}
