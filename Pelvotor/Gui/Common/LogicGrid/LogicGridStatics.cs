/*
 * Holds two static flags, shared across the assembly, recording whether the menu has been loaded
 * and whether its warning has already been issued.
 */
namespace Autodesk.Pelvotor.Gui.Common.LogicGrid
{
    public class LogicGridStatics
    {
        private static bool m_menu_loaded = false;
        private static bool m_menu_warning_issued = false;

        internal static bool MenuLoaded { get => m_menu_loaded; set => m_menu_loaded = value; }
        internal static bool MenuWarningIssued { get => m_menu_warning_issued; set => m_menu_warning_issued = value; }

        public LogicGridStatics()
        {
        }
    }
}
