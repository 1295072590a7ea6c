/*
 * Binds saved-item identity to the main document's selection sets: the root item, reference
 * creation and lookups by Guid or by reference each delegate to
 * Application.MainDocument.SelectionSets, read afresh on every call, so results follow whichever
 * document is current.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Roamer.UI.SelectionSets
{
    public class SetsItemUID : SavedItemUID
    {
        public SetsItemUID(SavedItem item) : base (item)
        {
        }

        public override SavedItem RootItem
        {
            get { return Application.MainDocument.SelectionSets.RootItem; }
        }

        public override SavedItemReference CreateReference(SavedItem item)
        {
            return Application.MainDocument.SelectionSets.CreateReference(item);
        }

        public override SavedItem ResolveGuid(System.Guid guid)
        {
            return Application.MainDocument.SelectionSets.ResolveGuid(guid);
        }

        public override SavedItem ResolveReference(SavedItemReference reference)
        {
            return Application.MainDocument.SelectionSets.ResolveReference(reference);
        }
    }
}
