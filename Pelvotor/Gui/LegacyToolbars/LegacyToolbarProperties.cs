using System;
using System.Drawing;

using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
    public struct LegacyPopupMenuProperties
    {
        public string Id;

        // The following options can be used to control whether popup menus are
        // handled as buttons or menus on the toolbar,or if the menu should
        // appear first as a button before receiving focus.
        public ButtonMenuStyle ButtonMenuStyle;

        // As users may occasionally drag around popup menu items,
        // this option allows you to set the ability for the end user to
        // customize this popup menu
        public bool AllowCustomize;

        // You may use any icon - just set the value to equal the
        // name of the Icon e.g. "Stop.ico"
        public string Icon;

        // The mnemonic key (underlined letter)
        public char Accelerator;
    }

    public struct LegacyToolbarProperties
    {
        public String Id;
        public String Title;

        // If you're specifying the dock, then do not set the point
        // Dock refers to the location if you created this toolbar
        // as a docked toolbar - as perhaps an optional toolbar plugin

        // Row refers to the index of this toolbar - the higher row index means
        // this toolbar will be position closer to the left or the top of the Pelvotor window
        public DockPosition Dock;
        /// <summary>
        /// A higher row value places the toolbar closer to the left or top of the window.
        /// </summary>
        public int Row;

        // If you specify a Point, do not specify the dock
        // This determines the position on the screen where your toolbar 
        // should be created when it is floating on the screen
        public Point Position;

        // This determines the size of the toolbar when it is floating on the screen
        public Size FloatSize;

        // This attempts to hide or show the toolbar if it is already visible a certain way
        public Boolean Visible;
    }

    public struct ToolbarCommandProperties
    {
        public String Id;  // <ModuleAbbreviation>_<ProductName>_<Concept>_<Concept> Standard naming convention
        public String CustomText; //If this is omitted, the default name is used

        //If you don't care how the command is displayed, use "NWCommandStyle.Default"
        public NWCommandStyle Style;

        // ControlClass and ControlType are optional - useful if you want to control how
        // the command is displayed (more than what NWCommandStyle gives you
        public string ControlClass;
        /// <summary>
        /// Used together with ControlClass only when NWCommandStyle does not give enough control
        /// over how the command is shown.
        /// </summary>
        public ControlCommandType ControlType;

        // This option determines whether or not a command's position can be customized
        public Boolean AllowCustomize;
    }
}
