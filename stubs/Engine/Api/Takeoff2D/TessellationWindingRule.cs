// Engine stand-in: Autodesk.Pelvotor.Api.TessellationWindingRule, the winding rule the tessellator fills polygons by.
namespace Autodesk.Pelvotor.Api
{
    public enum TessellationWindingRule
    {
        Positive,
    }
}
