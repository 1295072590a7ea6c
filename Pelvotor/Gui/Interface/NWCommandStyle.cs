using System;

namespace Autodesk.Pelvotor.Gui.Interface {
    // Important keyboard/commandbar stuff
    public enum NWCommandStyle : int {
        /// <summary>
        /// Internal command specifies default.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Display command with text only.
        /// </summary>
        TextOnly = 1,
        /// <summary>
        /// Display command with image only.
        /// </summary>
        ImageOnly = 2,
        /// <summary>
        /// Display command with text centered over image.
        /// </summary>
        TextImage = 3
    }

    /// <summary>
    /// Type of commnad.
    /// </summary>
    public enum NWCommandType : int {
        /// <summary>
        /// Base command type.
        /// </summary>
        BaseCommand = 0,
        /// <summary>
        /// CommandRef type.
        /// </summary>
        CommandRef = 1,
        /// <summary>
        /// Separator.
        /// </summary>
        Separator = 2,
        /// <summary>
        /// Placeholder.
        /// </summary>
        Placeholder = 3,
        /// <summary>
        /// Menu.
        /// </summary>
        Menu = 4,
        /// <summary>
        /// PopupMenu.
        /// </summary>
        PopupMenu = 5,
        /// <summary>
        /// Toolbar.
        /// </summary>
        Toolbar = 6,
        /// <summary>
        /// Control.
        /// </summary>
        Control = 7,
        /// <summary>
        /// Undefined.
        /// </summary>
        Undefined = 8,
        /// <summary>
        /// PluginRef.
        /// </summary>
        PluginRef = 9
    }

    /// <summary>
    /// Drop down styles.
    /// </summary>
    public enum NWDropDownStyle : int {
        /// <summary>
        /// Default style.
        /// </summary>
        Default = 0,
        /// <summary>
        /// None style.
        /// </summary>
        None = 1,
        /// <summary>
        /// Unfold style.
        /// </summary>
        Unfold = 2,
        /// <summary>
        /// Slide style.
        /// </summary>
        Slide = 3,
        /// <summary>
        /// Fade style.
        /// </summary>
        Fade = 4,
        /// <summary>
        /// Random style.
        /// </summary>
        Random = 5
    }
}
