// Engine stand-in: Autodesk.Pelvotor.Api.VertexProperties, the properties a polygon's vertices carry.
namespace Autodesk.Pelvotor.Api
{
    public enum VertexProperties
    {
        None = 0,
        TextureCoordU = 1,
    }
}
