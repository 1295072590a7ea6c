// Engine stand-in: PelvoTor.clr.LcOpSavedItemsElement.GetItem, the saved item a reference points to in a
// document's saved items. Plain: the engine makes the references; it makes none here, so a reference
// resolves to nothing.
namespace PelvoTor.clr
{
    public partial class LcOpSavedItemsElement
    {
        public static Autodesk.Pelvotor.Api.NativeHandle GetItem(LcOpState state, Autodesk.Pelvotor.Api.SavedItemReference reference)
        {
            return null;
        }
    }
}
