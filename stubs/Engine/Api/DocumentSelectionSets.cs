// Host API stand-in: Autodesk.Pelvotor.Api.DocumentSelectionSets, a document's selection sets: a selection
// source made from a set resolves to that set (DocumentSelectionSets.Edits.cs).
namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentSelectionSets
    {
        public SavedItem ResolveSelectionSource(SelectionSource source)
        {
            return source?.Set;
        }
    }
}
