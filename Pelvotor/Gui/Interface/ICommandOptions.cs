namespace Autodesk.Pelvotor.Gui.Interface {
    /// <summary>
    /// Provides access to options for command handling.
    /// </summary>
    public interface ICommandOptions {
        /// <summary>
        /// Show only large icons.
        /// </summary>
        bool LargeIcons {
            // The options apply to every command bar at once, not to a single container.
            get;
            set;
        }

        /// <summary>
        /// Show full menus.
        /// </summary>
        bool FullMenus {
            get;
            set;
        }

        /// <summary>
        /// Whether to delay showing the Full menu.
        /// </summary>
        bool FullMenuDelay {
            // FullMenuDelay only matters when FullMenus is off.
            get;
            set;
        }

        /// <summary>
        /// Show tooltips.
        /// </summary>
        bool ShowTooltips {
            get;
            set;
        }

        /// <summary>
        /// Show tips with shortcut keys.
        /// </summary>
        bool ShortcutsInTooltips {
            get;
            set;
        }

        /// <summary>
        /// Menu animation.
        /// </summary>
        NWDropDownStyle MenuAnimation {
            get;
            set;
        }

    }
}
