// Host API stand-in: Autodesk.Pelvotor.Api.ModelItem (partial): the categories the properties panel
// shows (the item's own, then its user-defined ones from LcOpPropertyOverrideElement, editable) and its
// bounding box (its geometry's box and its children's; empty without geometry).
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api
{
    public partial class ModelItem
    {
        public PropertyCategoryCollection GetUserFilteredPropertyCategories()
        {
            var cats = new PropertyCategoryCollection();
            foreach (var c in PropertyCategories) cats.Add(c);
            foreach (var c in LcOpPropertyOverrideElement.GetCategories(null, this))
                cats.Add(new PropertyCategory(c.GetName(), c.GetProperties(), true));
            return cats;
        }

        public BoundingBox3D BoundingBox()
        {
            BoundingBox3D box = Geometry != null ? Geometry.BoundingBox : BoundingBox3D.Empty;
            foreach (ModelItem child in Children)
                box = box.Extend(child.BoundingBox());
            return box;
        }
    }
}
