namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Whether the scripts under a saved item are active: all of them (filtered in), none
    /// (filtered out) or some. The values are the native LcAnScriptGUI::FolderStatus ones
    /// (active 0, inactive 1, partial 2), which IsItemActive casts to this type.
    /// </summary>
    public enum LcAnScriptGUIFolderStatus : int
    {
        kAnScriptFilteredIn = 0,
        kAnScriptGUIFiltered = 1,
        kAnScriptFilteredMixed = 2,
    }
}
