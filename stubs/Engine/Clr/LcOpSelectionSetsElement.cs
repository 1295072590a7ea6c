// Engine stand-in: PelvoTor.clr.LcOpSelectionSetsElement (partial): making a selection set's items visible
// in the document (they and the items above them are no longer hidden).
namespace PelvoTor.clr
{
    public partial class LcOpSelectionSetsElement
    {
        public static void MakeVisible(LcOwDocument state, Autodesk.Pelvotor.Api.SelectionSet set)
        {
            Autodesk.Pelvotor.Api.Document document = Autodesk.Pelvotor.Api.Application.MainDocument;
            var source = document.SelectionSets.CreateSelectionSource(set);
            document.Models.MakeVisible(source.TryGetSelectedItems(document));
        }
    }
}
