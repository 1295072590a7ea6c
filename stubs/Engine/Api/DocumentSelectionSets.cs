// Host API stand-in: Autodesk.Pelvotor.Api.DocumentSelectionSets, a document's selection sets. Plain: the
// stand-in document holds none, so a selection source resolves to nothing.
namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentSelectionSets
    {
        public SavedItem ResolveSelectionSource(SelectionSource source)
        {
            return null;
        }
    }
}
