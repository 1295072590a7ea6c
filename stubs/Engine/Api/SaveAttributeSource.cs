// Engine stand-in: Autodesk.Pelvotor.Api.Interop.SaveAttributeSource, who asked a saved viewpoint to save
// (or not) its hidden items and appearance overrides (LcOwDocument.SetViewSavedAttributeStatus).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum SaveAttributeSource
    {
        Default,
        UserEnabled,
    }
}
