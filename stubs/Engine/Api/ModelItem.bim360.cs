// Host API stand-in: ModelItem.Parent, the item whose child this is in the active document's models
// (null for a model's root item or an item in no model).
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class ModelItem
    {
        public ModelItem Parent
        {
            get
            {
                return Application.ActiveDocument?.Models.RootItemDescendantsAndSelf.FirstOrDefault(i => i.Children.Contains(this));
            }
        }
    }
}
