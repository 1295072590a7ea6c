// Host API stand-in: Autodesk.Pelvotor.Api.SavedItemChangedAction, the kind of change to a saved-item tree.
namespace Autodesk.Pelvotor.Api
{
    public enum SavedItemChangedAction
    {
        Insert,
        Remove,
        Replace,
        Move,
        Edit,
        EditInPlace,
        Reset,
        Cleared,
        Saved,
        // The clash tests' names for an edit of an item's values (and of its contents).
        ItemPropertyChanged,
        ItemAndContentsChanged,
        // A model appended to the document, and the document's models reloaded (the multi-sheet search, 030).
        Imported,
        Reloaded,

        // The render plug-in's names for the same changes.
        Added = Insert,
        Removed = Remove,
        Replaced = Replace,
        Moved = Move,
        // The clash tests' names for the same changes.
        Deleted = Remove,
        Altered = ItemPropertyChanged,
        ChildrenChanged = ItemAndContentsChanged,
        // Roamer.UI's (010) name for an edit of an item in place (its name, its comments).
        // The multi-sheet search (030) reads it too.
        Edited = EditInPlace,
        // The sheet browser's (030) names: an edit of the document's sheets (their names, the current one),
        // a sheet added, the document reloaded.
        Change = Edit,
        Add = Insert,
        InternalReload = Reloaded
    }
}
