// Written (no file holds it): how a property came to be among the favourites: chosen by the user
// (Explicit), one of the quick properties (Quick), or one the current search looks for (Find).
namespace Autodesk.Pelvotor.Gui.Roamer.PropsPanel
{
    public enum FavouriteType
    {
        Explicit,
        Quick,
        Find,
    }
}
