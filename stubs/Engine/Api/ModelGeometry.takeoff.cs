// Host API stand-in: Autodesk.Pelvotor.Api.ModelGeometry, the materials the takeoff reads back: the
// geometry's permanent colour and transparency and those it shows (the same in the stand-in, which
// draws nothing).
namespace Autodesk.Pelvotor.Api
{
    public partial class ModelGeometry
    {
        private Color m_permanent_color = new Color(1.0, 1.0, 1.0);

        public Color PermanentColor { get { return m_permanent_color; } set { m_permanent_color = value; } }
        public double PermanentTransparency { get; set; }
        public Color ActiveColor { get { return PermanentColor; } }
        public double ActiveTransparency { get { return PermanentTransparency; } }
    }

    public partial class ModelItem
    {
        public bool HasGeometry { get { return Geometry != null; } }
    }

    public partial class Selection
    {
        public void AddRange(System.Collections.Generic.IEnumerable<ModelItem> items)
        {
            foreach (var item in items)
                Add(item);
        }
    }
}

namespace Autodesk.Pelvotor.Api.DocumentParts
{
    public partial class DocumentModels
    {
        /// <summary>Takes away the items' permanent colour and transparency overrides.</summary>
        public void ResetPermanentMaterials(System.Collections.Generic.IEnumerable<ModelItem> items)
        {
            foreach (var item in items)
            {
                item.Appearance.Color = null;
                item.Appearance.Transparency = null;
            }
        }
    }
}
