// Host API stand-in: Autodesk.Pelvotor.Api.DocumentSelectionSets (partial): a copy of a set added to the
// document's sets (at the end of the root folder).
namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentSelectionSets
    {
        public void AddCopy(SavedItem item)
        {
            InsertCopy(RootItem, RootItem.Children.Count, item);
        }
    }
}
