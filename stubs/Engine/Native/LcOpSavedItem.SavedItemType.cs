// Engine stand-in: the native LcOpSavedItem (partial) as the takeoff's saved viewpoints ask it the kind of
// a host API saved item: the engine's type code (PelvoTor.clr.LcOpSavedItem.GetSavedItemType) as a
// SavedItemType.
public partial struct LcOpSavedItem
{
    public static Autodesk.Pelvotor.Api.Interop.SavedItemType GetSavedItemType(Autodesk.Pelvotor.Api.SavedItem item)
    {
        return (Autodesk.Pelvotor.Api.Interop.SavedItemType)PelvoTor.clr.LcOpSavedItem.GetSavedItemType(item);
    }
}
