using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Command
{
    /// <summary>
    /// The IGUICommand extension for command definition
    /// This is a command that we do not own its implementation of ICommand
    /// So implemental interfaces for binding cannot be used
    /// For each general command, you must implement this
    /// </summary>
    public class CommandDefinition : BaseCommandDefinition, ICommandDefinition
    {
        ////////////////////////////////////////////////////////////////////////
        // Methods
        ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Constructor of a command
        /// </summary>
        /// <param name="id">The command identity "Pelvotor.SaveMenus"</param>
        public CommandDefinition(string id) : base(id)
        {
                         // Zero marks that no accelerator character is set; it stays zero until a
                         // caller assigns one.
                         Accelerator = (char)0;
        }

        ////////////////////////////////////////////////////////////////////////
        // Properties
        ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Representation of a command in a button; It's the icon path.
        /// </summary>
        public string      Icon            { get; set; }
        /// <summary>
        /// The accelerator character of the command, replacing spaces
        /// </summary>
        public char        Accelerator     { get; set; }
        /// <summary>
        /// Hold command's shortcuts to activate the command;
        /// Format: "Ctrl+A", "Shift+C", "Ctrl+L", "Alt+Shift+1", "Shift+F1".
        /// The key contains "Ctrl" or "Alt" or "Shift" directives joined by '+'
        /// </summary>
        public string      Shortcut        { get; set; }
        /// <summary>
        /// Indicate wheather this command toggles between true and false
        /// </summary>
        public bool        Toggles         { get; set; }
    }//*EndDef - CommandDefinition
}//*EndDef - Autodesk.Pelvotor.Gui.Command

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
    /// <summary>
    /// It's a structure for interface IGUIStructureEleement member RegisterCommands;
    ///It's a structure to hold codes for plugin development no matter it's a command or a display.
    /// </summary>
    public class DockToolPluginCommandProps
    {
        #region Properties
        /// <summary>
        /// Plain backing fields with no validation, so null, empty or duplicate category, menu and
        /// toolbar strings pass through unchanged.
        /// </summary>
        private string m_category;
        /// <summary>
        /// command category
        /// Save Copy Publish Select Themes Publis Print Options Window Help
        /// </summary>
        public string Category
        {
                get { return m_category; }
                set { m_category = value; }
        }
        /// <summary>
        /// The menu path is a dot-joined string of up to four levels, category then menu, item and
        /// sub item.
        /// </summary>
        private string m_menu;
        /// <summary>
        /// menu command category:
        /// category.menu
        /// category.menu.item
        /// category.menu.item.sub
        /// </summary>
        public string Menu
        {
                get { return m_menu; }
                set { m_menu = value; }
        }
        /// <summary>
        /// Holds -1 unless a caller sets a position; the setter accepts any integer, including
        /// other negatives.
        /// </summary>
        private int m_menuPos;
        /// <summary>
        /// insert at which position of the menu
        /// </summary>
        public int MenuInsertAt
        {
                get { return m_menuPos; }
                set { m_menuPos = value; }
        }
        /// <summary>
        /// The toolbar path is a dot-joined string, a toolbar or tab name followed by a group name.
        /// </summary>
        private string m_toolbar;
        /// <summary>
        /// toolbar command die in:
        /// Quick_Access_Toolbar.ToptoolbarHomeTabSaveGroup
        /// Quick_Access_Toolbar.ToptoolbarHomeTabPrintGroup
        /// Quick_Access_Toolbar.CenterTopPlaybackHomeTabSelectGroup
        /// Home_Tab.ToolbarActionCatalog.Zoom_And_Pan
        /// </summary>
        public string Toolbar
        {
                get { return m_toolbar; }
                set { m_toolbar = value; }
        }
        /// <summary>
        /// A position on an action catalog toolbar that is not listed in the catalog file leaves
        /// the command item hidden.
        /// </summary>
        private int m_toolbarPos;
        /// <summary>
        /// insert at which position of the toolbar;
        /// Specially for its ActionCatalog, the position of an action MUST exist in ActionId.ActionCatalog.xml 
        /// otherwise this command item won't be appeared
        /// </summary>
        public int ToolbarInsertAt
        {
                get { return m_toolbarPos; }
                set { m_toolbarPos = value; }
        }
        #endregion

        /// <summary>
        /// Initializer; to initialize InsertAt properties to -1
        /// </summary>
        public DockToolPluginCommandProps()
        {
            // -1 is 'AppendAfter' or just 'Append'
            MenuInsertAt    = -1;
            // Both positions start at -1, meaning append after the existing items, so a plugin
            // that never sets them lands at the end.
            ToolbarInsertAt = -1;
        }
    }//*EndDef - a struct for DockToolPlugin command development 
}//*EndDef - Autodesk.Pelvotor.Gui.ToolkitWrappers
