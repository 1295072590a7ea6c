// Engine stand-in: the comment image (icon) the engine maps a saved item to (PelvoTor.clr.LcOpSavedItem,
// partial), from the item's kind.
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public partial class LcOpSavedItem
    {
        public static CommentImage GetIconMapping(SavedItem item)
        {
            if (item is SavedViewpointAnimation)
                return CommentImage.eIMAGE_ANIMATION;
            if (item is SelectionSet)
                return CommentImage.eIMAGE_SELECTION_SET;
            if (item is GroupItem)
                return CommentImage.eIMAGE_FOLDER;
            return CommentImage.eIMAGE_PERSPECTIVE;
        }
    }
}
