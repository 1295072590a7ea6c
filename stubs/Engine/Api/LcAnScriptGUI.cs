// Engine stand-in: the scripter back end's rename (Autodesk.Pelvotor.Api.Interop.LcAnScriptGUI.RenameItem,
// partial): gives a script or script folder its new display name; an empty name is refused.
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcAnScriptGUI
    {
        public bool RenameItem(bool notify, SavedItem currentSel, string name)
        {
            if (currentSel == null || string.IsNullOrEmpty(name))
                return false;
            currentSel.DisplayName = name;
            return true;
        }
    }
}
