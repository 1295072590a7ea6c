// Host API stand-in: ModelItem.Model, the model of the main document whose root item the item stands under
// (null when none does).
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class ModelItem
    {
        public Model Model
        {
            get
            {
                Document document = Application.MainDocument;
                if (document == null)
                    return null;
                var ancestors = AncestorsAndSelf.ToList();
                return document.Models.FirstOrDefault(m => ancestors.Contains(m.RootItem));
            }
        }
    }
}
