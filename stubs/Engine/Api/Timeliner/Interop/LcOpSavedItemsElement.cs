// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpSavedItemsElement, the engine's saved items of a
// document. Plain: GetItem resolves a reference the engine made; the engine makes none here, so it
// finds nothing.
namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcOpSavedItemsElement
    {
        public static NativeHandle GetItem(PelvoTor.clr.LcOpState state, SavedItemReference reference)
        {
            return null;
        }
    }
}
