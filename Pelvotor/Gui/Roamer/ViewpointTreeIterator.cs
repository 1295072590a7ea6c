// The program's own missing class ViewpointTreeIterator (no file held it), written from its caller,
// SavedViewpointCommands: the tree of the document's saved viewpoints that the viewpoints tree combo
// shows, from the saved views folder down; GetTreeIterator gives the entry of one saved item.
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class ViewpointTreeIterator : SavedItemTreeIterator
    {
        public ViewpointTreeIterator(SavedItem savedItem)
            : base(savedItem)
        {
        }

        /// <summary>The document's saved views folder.</summary>
        public static SavedItem SavedViewsItem
        {
            get { return Application.MainDocument.SavedViewpoints.RootItem; }
        }

        public override ITreeIterator GetTreeIterator(SavedItem savedItem)
        {
            if (savedItem == null)
                return null;
            return new ViewpointTreeIterator(savedItem);
        }
    }
}
