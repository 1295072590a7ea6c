/*
 * Two static flags, false until set, shared across the assembly through internal properties;
 * nothing here reads or changes them.
 */
namespace PelvoTor.CommonGUI.LogicGrid {
  public class LogicGridStatics {
    internal static bool MenuLoaded { get { return m_menu_loaded; } set { m_menu_loaded = value; } }
    internal static bool MenuWarningIssued { get { return m_menu_warning_issued; } set { m_menu_warning_issued = value; } }
    private static bool m_menu_loaded;
    private static bool m_menu_warning_issued;
  }
}
