// Host API stand-in: what the BIM 360 views (008) ask of the document's models: item collections, path
// ids (DocumentModels.CreatePathId / ResolvePathId, see ModelItemPathId), the temporary colour and
// transparency overrides a view applies (kept here and read back, reset with ResetAllTemporaryMaterials)
// and the hidden items. The models the stand-in loads hide nothing in their own state, so the items
// hidden "at model state" are none and resetting to it shows every item.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api.DocumentParts
{
    public partial class DocumentModels
    {
        private readonly Dictionary<ModelItem, Color> m_temporary_colors = new Dictionary<ModelItem, Color>();
        private readonly Dictionary<ModelItem, double> m_temporary_transparency = new Dictionary<ModelItem, double>();

        public ModelItemCollection CreateCollection() { return new ModelItemCollection(); }

        public ModelItemCollection CreateCollectionFromRootItems() { return new ModelItemCollection(m_models.Select(m => m.RootItem)); }

        public ModelItemPathId CreatePathId(ModelItem item)
        {
            for (int i = 0; i < m_models.Count; i++)
            {
                var path = PathFrom(m_models[i].RootItem, item);
                if (path != null)
                {
                    return new ModelItemPathId { ModelIndex = i, PathId = path.Count == 0 ? "/" : string.Join("/", path) };
                }
            }
            return new ModelItemPathId();
        }

        public ModelItem ResolvePathId(ModelItemPathId pathId)
        {
            if (pathId == null || pathId.ModelIndex < 0 || pathId.ModelIndex >= m_models.Count || pathId.PathId == null)
            {
                return null;
            }
            ModelItem item = m_models[pathId.ModelIndex].RootItem;
            foreach (string part in pathId.PathId.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                if (item == null || !int.TryParse(part, out int index) || index < 0 || index >= item.Children.Count)
                {
                    return null;
                }
                item = item.Children[index];
            }
            return item;
        }

        private static List<int> PathFrom(ModelItem root, ModelItem item)
        {
            if (root == null) { return null; }
            if (root.Equals(item)) { return new List<int>(); }
            for (int c = 0; c < root.Children.Count; c++)
            {
                var rest = PathFrom(root.Children[c], item);
                if (rest != null) { rest.Insert(0, c); return rest; }
            }
            return null;
        }

        public void OverrideTemporaryColor(IEnumerable<ModelItem> items, Color color)
        {
            foreach (var item in items) { m_temporary_colors[item] = color; }
        }

        public void OverrideTemporaryTransparency(IEnumerable<ModelItem> items, double transparency)
        {
            foreach (var item in items) { m_temporary_transparency[item] = transparency; }
        }

        public Color GetTemporaryColor(ModelItem item) { return m_temporary_colors.TryGetValue(item, out var c) ? c : null; }

        public void ResetAllTemporaryMaterials()
        {
            m_temporary_colors.Clear();
            m_temporary_transparency.Clear();
        }

        public ModelItemCollection GetAllHiddenAtModelState() { return new ModelItemCollection(); }

        public void ResetAllHiddenToModelState() { SetHidden(RootItemDescendantsAndSelf.ToList(), false); }

        internal IEnumerable<MaterialOverride> MaterialOverrides
        {
            get
            {
                return RootItemDescendantsAndSelf.Where(i => i.Appearance.Color != null || i.Appearance.Transparency.HasValue)
                    .Select(i => new MaterialOverride { Item = i, Color = i.Appearance.Color, Transparency = i.Appearance.Transparency });
            }
        }
    }
}
