// Engine stand-in: Autodesk.Pelvotor.Api.Interop.SavedItemType, the engine's kind of a saved item, by its
// type code (PelvoTor.clr.LcOpSavedItemTypes.Type): a saved position (viewpoint).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum SavedItemType
    {
        eSavedPosition = (int)PelvoTor.clr.LcOpSavedItemTypes.Type.eTYPE_VIEW,
    }
}
