// Host API stand-in: Autodesk.Pelvotor.Api.MaterialOverride, an item's colour and/or transparency
// override as a saved viewpoint captures it.
namespace Autodesk.Pelvotor.Api
{
    public class MaterialOverride
    {
        public ModelItem Item { get; set; }
        public Color Color { get; set; }
        public double? Transparency { get; set; }
    }
}
