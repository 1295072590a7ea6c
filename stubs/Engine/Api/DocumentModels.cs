// Engine stand-in: Autodesk.Pelvotor.Api.DocumentModels, a document's models and the appearance the
// document gives their items: a permanent colour and transparency that override the items' own, and
// hidden items. What is set is kept on the items (ModelItem) and read back.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public class DocumentModels : ObservableCollection<Model>
    {
        /// <summary>Every item of every model: each root item and all below it.</summary>
        public IEnumerable<ModelItem> RootItemDescendantsAndSelf
        {
            get { return this.Where(m => m.RootItem != null).SelectMany(m => m.RootItem.DescendantsAndSelf).ToList(); }
        }

        public void OverridePermanentColor(IEnumerable<ModelItem> items, Color color)
        {
            foreach (var item in items)
                item.Appearance.Color = new Color(color.R, color.G, color.B);
        }

        /// <summary>Transparency from 0 (opaque) to 1 (clear).</summary>
        public void OverridePermanentTransparency(IEnumerable<ModelItem> items, double transparency)
        {
            foreach (var item in items)
                item.Appearance.Transparency = transparency;
        }

        public void SetHidden(IEnumerable<ModelItem> items, bool hidden)
        {
            foreach (var item in items)
                item.Appearance.Hidden = hidden;
        }

        /// <summary>Drops every permanent colour and transparency override.</summary>
        public void ResetAllPermanentMaterials()
        {
            foreach (var item in RootItemDescendantsAndSelf)
            {
                item.Appearance.Color = null;
                item.Appearance.Transparency = null;
            }
        }
    }
}
