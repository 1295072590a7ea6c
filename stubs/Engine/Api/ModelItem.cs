// Host API stand-in: Autodesk.Pelvotor.Api.ModelItem, an item of a model's tree.
namespace Autodesk.Pelvotor.Api
{
    public class ModelItem
    {
        public ModelItem(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; private set; }
        public ModelGeometry Geometry { get; set; }

        /// <summary>The geometry of this item, or null: the stand-in's items have no children to search.</summary>
        public ModelGeometry FindFirstGeometry()
        {
            return Geometry;
        }
    }
}
