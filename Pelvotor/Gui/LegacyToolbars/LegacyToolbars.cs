using Janus.Windows.UI.CommandBars;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
    ///<summary>
    ///Provides standard functions so that plugins can manipulate the UI of the application.
    ///</summary>
    public class Toolbar : LegacyCommandContainer, IToolbar
    {
        //--------------------------------------------------------------------
        #region Construction

        ///<summary>
        ///Creates a toolbar instance, setting default attributes based on the unique name string.
        ///</summary>
        ///<param name="uniqueName">A unique identification string. This is used to distinguish
        ///between toolbars with the same label.</param>
        public Toolbar (string uniqueName) : base(uniqueName)
        {
            Init();
            // The single-name constructor gives an empty title; Init never sets Text.
            this.Text = "";
        }

        public Toolbar (string title, string uniqueName)
            : base(uniqueName)
        {
            Init();
            this.Text = title;
        }

        private void Init()
        {
            CommandBarType = CommandBarType.Toolbar;
            CommandsStyle = CommandStyle.Image;
            DockStyle = BarsDockStyle.Top;
            // Name is taken from Key so the bar is named by its key rather than its title.
            Name = Key;
        }

        #endregion
        //--------------------------------------------------------------------
        #region Methods and properties

        public DockPosition Dock
        {
            // Dock is not stored separately; it converts to and from DockStyle, so both always
            // agree.
            get { return ToolbarManager.GetDockPos(DockStyle); }
            set { DockStyle = ToolbarManager.GetDockStyle(value); }
        }

        public override bool RequestHelp()
        {
            UICommand command = FocusedCommand;
            // Climb to the root of the BaseCommand chain, because the focused command may be
            // derived from another command, and only the root is checked as a ToolbarCommand.
            while (command != null && command.BaseCommand != null)
            {
                command = command.BaseCommand;
            }

            // Returns false when nothing has focus or the root command is not a ToolbarCommand, so
            // no help is shown.
            ToolbarCommand toolbarCommand = command as ToolbarCommand;
            if (toolbarCommand != null)
            {
                toolbarCommand.ShowHelp();
                return true;
            }
            return false;
        }

        #endregion
        //--------------------------------------------------------------------
        #region IToolbar

        bool ICommandContainer.Enabled
        {
            // The explicit interface members forward to the inherited command-bar properties.
            get { return Enabled; }
            set { Enabled = value; }
        }

        bool ICommandContainer.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        #endregion  
        //--------------------------------------------------------------------
    }

    /// <summary>
    /// A menu object
    /// </summary>
    public class MenuBar : LegacyCommandContainer, IMenu
    {
        //--------------------------------------------------------------------
        #region Construction

        ///<summary>
        ///Creates a menu bar instance, setting default attributes based on the unique name string.
        ///</summary>
        ///<param name="uniqueName">A unique identification string. This is used to distinguish
        ///between menu bars with the same label.</param>
        public MenuBar (string uniqueName) : base(uniqueName)
        {
            Init();
            this.Text = "";
        }

        public MenuBar (string title, string uniqueName)
            : base(uniqueName)
        {
            Init();
            this.Text = title;
        }

        private void Init()
        {
            CommandBarType = CommandBarType.Menu;
            // Menus show text with images, while toolbars show images only.
            CommandsStyle = CommandStyle.TextImage;
            DockStyle = BarsDockStyle.Top;
            Name = Key;
        }

        #endregion
        //--------------------------------------------------------------------

        #region IMenu

        bool ICommandContainer.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        bool ICommandContainer.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        #endregion
    }
}
