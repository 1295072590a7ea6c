// Host API stand-in (Autodesk.Pelvotor.Api.SheetInfo, partial): a sheet of the main document as the
// multi-sheet search asks of it. The stand-in document's sheets are its models, one each (DocumentInfo);
// the current sheet is converted (loaded), another once the document has converted it (TryConvertSheet).
// A sheet contains an item matching a given one when one of its model's items has the same name and
// class. Its information properties are kept by the document, by sheet id.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class SheetInfo
    {
        public InfoPropertyCategoryCollection PropertyCategories
        {
            get { return Application.MainDocument.SheetPropertyCategories(Id); }
        }

        public bool CheckIsConvertedForSearch()
        {
            return Application.MainDocument.IsSheetConverted(Id);
        }

        public bool ContainsMatchingItem(ModelItem item)
        {
            return MatchingItems(Application.MainDocument, item).Any();
        }

        internal IEnumerable<ModelItem> MatchingItems(Document document, ModelItem item)
        {
            int index = document.DocumentInfo.IndexOfSheetId(Id);
            Model model = index >= 0 ? Model : null;
            if (model == null || model.RootItem == null || item == null)
                return Enumerable.Empty<ModelItem>();
            return model.RootItem.DescendantsAndSelf.Where(i => i.DisplayName == item.DisplayName && i.ClassDisplayName == item.ClassDisplayName);
        }
    }
}
