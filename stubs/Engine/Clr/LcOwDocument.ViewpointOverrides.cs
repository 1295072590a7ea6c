// Engine stand-in: whether a saved viewpoint saves the hidden items and the appearance overrides
// (PelvoTor.clr.LcOwDocument, partial): turned on, the viewpoint takes this document's present ones;
// turned off, it holds none. The saved viewpoint's ContainsVisibilityOverrides/ContainsAppearanceOverrides
// then read what was set.
namespace PelvoTor.clr
{
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Interop;

    public partial class LcOwDocument
    {
        public void SetViewSavedAttributeStatus(SavedViewpoint view, bool visibility, bool appearance, SaveAttributeSource source)
        {
            var overrides = view.Overrides;
            overrides.Visibility.Hidden.CopyFrom(new ModelItem[0]);
            overrides.Appearance.MaterialOverrides.Clear();
            Document document = Application.MainDocument;
            if ((visibility || appearance) && document.State.Handle == Handle)
                view.Capture(document.Models);
            if (!visibility)
                overrides.Visibility.Hidden.CopyFrom(new ModelItem[0]);
            if (!appearance)
                overrides.Appearance.MaterialOverrides.Clear();
            overrides.SavesVisibility = visibility;
            overrides.SavesAppearance = appearance;
        }
    }
}
