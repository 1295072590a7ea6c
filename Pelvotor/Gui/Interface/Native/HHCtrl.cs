// The program's own missing class HHCtrl (no file held it), written from its caller (NWHelp): the
// compiled-help viewer entry point. There is no compiled-help viewer here, so no viewer window is
// opened and the zero handle comes back.
namespace Autodesk.Pelvotor.Gui.Interface.Native
{
    public enum HtmlHelpCommand : uint
    {
        HH_DISPLAY_TOPIC = 0x0000,
        HH_DISPLAY_TOC = 0x0001,
        HH_DISPLAY_INDEX = 0x0002,
        HH_DISPLAY_SEARCH = 0x0003,
    }

    public static class HHCtrl
    {
        /// <summary>Opens the help viewer's search page; the viewer's frame handle, zero when none opens.</summary>
        public static int HtmlHelp_FTS_Helper(int hwndCaller, string pszFile, uint uCommand)
        {
            return 0;
        }
    }
}
