// Host API stand-in: Autodesk.Pelvotor.Api.DocumentSavedViewpoints (partial): a saved viewpoint takes the
// current view in place (the takeoff's viewpoint links keep its guid), told to Changed as an edit.
namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentSavedViewpoints
    {
        public void ReplaceFromCurrentView(SavedViewpoint item)
        {
            item.Viewpoint.CopyFrom(m_document.CurrentViewpoint.Value);
            GroupItem parent = item.Parent;
            int index = parent == null ? -1 : parent.Children.IndexOf(item);
            OnChanged(new SavedItemChangedEventArgs(SavedItemChangedAction.EditInPlace) { OldItem = item, OldParent = parent, OldIndex = index, NewItem = item, NewParent = parent, NewIndex = index, EditedParts = SavedItemParts.ApiObject });
        }
    }
}
