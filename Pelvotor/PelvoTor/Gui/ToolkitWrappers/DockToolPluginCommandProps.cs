/*
 * Holds where a dock tool's command is placed: a category, plus a menu and a toolbar name, each
 * with an insert position.
 */
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.ToolkitWrappers
{
    /// <summary>
    /// Class for storing commander properties for dock tool creation
    /// </summary>
    public class DockToolPluginCommandProps
    {
        private string m_category;

        public string Category
        {
            get { return m_category; }
            set { m_category = value; }
        }
        private string m_menu;

        public string Menu
        {
            get { return m_menu; }
            set { m_menu = value; }
        }
        private int m_menuPos;

        public int MenuInsertAt
        {
            get { return m_menuPos; }
            set { m_menuPos = value; }
        }
        private string m_toolbar;

        public string Toolbar
        {
            get { return m_toolbar; }
            set { m_toolbar = value; }
        }
        private int m_toolbarPos;

        public int ToolbarInsertAt
        {
            get { return m_toolbarPos; }
            set { m_toolbarPos = value; }
        }

        public DockToolPluginCommandProps()
        {
            // Both positions default to -1 instead of the int default of 0; the string properties
            // stay null until they are set.
            this.MenuInsertAt = -1;
            this.ToolbarInsertAt = -1;
        }
    }
}
