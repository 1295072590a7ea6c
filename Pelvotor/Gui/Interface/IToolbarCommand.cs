using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api.Interop;
using IGUICommand = PelvoTor.api.v0600.IGUICommand;

namespace Autodesk.Pelvotor.Gui.Interface {
    /// <summary>
    /// Delegate triggered when a command is acted upon.
    /// </summary>
    /// <param name="cmd"><see cref="IToolbarCommand"/> object that triggered the event.</param>
    public delegate void NWCommandEventHandler(IToolbarCommand cmd);

    /// <summary>
    /// Defintion of each command item on the user interface.
    /// </summary>
    public interface IToolbarCommand : IGUICommand {
        /// <summary>
        /// Defines the event when the command is activated (clicked).
        /// </summary>
        event NWCommandEventHandler Activated;

        /// <summary>
        /// Defines the event when the command needs to be updated.
        /// </summary>
        event NWCommandEventHandler Update;

        /// <summary>
        /// Defines the event before any popups are shown.
        /// </summary>
        event NWCommandEventHandler BeforePopup;

        /// <summary>
        /// Defines the event when any popups are closed.
        /// </summary>
        event NWCommandEventHandler PopupClosed;

        /// <summary>
        /// The command's unique identifier.
        /// </summary>
        string Id {
            // Id is the key that IToolbarManager.GetToolbarCommand and AddCommandHandler use, so
            // it must match the registered command name exactly.
            get;
        }

        /// <summary>
        /// The tooltip to be shown when the mouse hovers over the command.
        /// </summary>
        string ToolTip {
            get;
        }

        /// <summary>
        /// Define an accelerator key to use with the Alt key.
        /// </summary>
        char Accelerator {
            get;
            set;
        }

        /// <summary>
        /// The name of an image file (or group of images) to use for the control.
        /// </summary>
        string Icon {
            get;
            set;
        }

        /// <summary>
        /// Define a shortcut key combination.
        /// </summary>
        Shortcut Shortcut {
            get;
            set;
        }

        /// <summary>
        /// Flag to determine whether this is a toggle command.
        /// If it is then BarButton.State of underlying control will
        /// reflect its pressed / unpressed state.
        /// </summary>
        bool Toggle {
            // For a toggle command, the update handler is where the pressed state is kept in step
            // with application state.
            get;
            set;
        }

        /// <summary>
        /// Case-sensitive command name such as Pelvotor.Controls.ComboBox.
        /// Used to test containment.
        /// </summary>
        string ControlClass {
            // ControlClass is compared case-sensitively when testing containment, so a change in
            // letter case breaks the match.
            get;
            set;
        }

        /// <summary>
        /// Specifies whether this is an embedded or popup command.
        /// </summary>
        ControlCommandType ControlType {
            get;
            set;
        }

        /// <summary>
        /// For controls only. For a combo box, this will be the combo box
        /// item object. For a slider bar, this is the BarSlider control.
        /// To retrieve this object during OnInitControl event call GetmInputControl.
        /// to retrieve object.
        /// </summary>
        object InputControl {
            // InputControl is the embedded control object, whose runtime type depends on the kind
            // of control.
            get;
            set;
        }

        /// <summary>
        /// Allow command buttons to have more than just 
        ///images or text on them.
        /// </summary>
        IToolbarControlAdapter ControlAdapter {
            get;
            set;
        }

        /// <summary>
        /// (optional ) Status text when command has mouse over.
        /// </summary>
        string StatusBarInfo {
            get;
            set;
        }

        /// <summary>
        /// Text category. Holdover from NW3 API.
        /// </summary>
        string Category {
            get;
            set;
        }

        /// <summary>
        /// The command is dependent upon the content of the application.
        /// </summary>
        bool IsDynamic {
            get;
            set;
        }

        /// <summary>
        /// Valid only with ToplevelPopup styles to establish if the user can
        /// customize this particular command from the Customize User interface menu.
        /// </summary>
        bool AllowCustomize {
            get;
            set;
        }

        /// <summary>
        /// Event handler when command is activated by user but before it's sent to logical
        /// command queue and can be refused.
        /// </summary>
        NWCommandEventHandler ClickHandler {
            // ClickHandler runs before the command reaches the logical command queue and can
            // refuse it there, unlike the Activated event.
            get;
            set;
        }

        /// <summary>
        /// Event handler when command is triggered by user update commands mode.
        /// </summary>
        NWCommandEventHandler UpdateHandler {
            // Update handlers run often during UI refresh, so they should be cheap and must not
            // change the layout.
            get;
            set;
        }

        /// <summary>
        /// Event handler when command that is a menu popup is about to show.
        /// </summary>
        NWCommandEventHandler PopupHandler {
            get;
            set;
        }

        /// <summary>
        /// Event handler when command that is a menu popup is closed.
        /// </summary>
        NWCommandEventHandler PopupClosedHandler {
            get;
            set;
        }

        /// <summary>
        /// Event handler for creating control just before UI is updated.
        /// </summary>
        NWCommandEventHandler InitHandler {
            // InitHandler runs just before the UI update, so InputControl may not exist any
            // earlier.
            get;
            set;
        }

        /// <summary>
        /// Event handler for Ribbon editor to show correct button state after
        ///  execution.
        /// </summary>
        NWCommandEventHandler ButtonMenuUpdateHandler {
            get;
            set;
        }

        /// <summary>
        /// User circumventable data.
        /// </summary>
        object Data {
            // Data is free for the caller's own use.
            get;
            set;
        }

        /// <summary>
        /// Expand the command.
        /// </summary>
        void Expand();

        /// <summary>
        /// Collapse the command.
        /// </summary>
        void Collapse();

        /// <summary>
        /// Display any help associated with the command.
        /// </summary>
        void ShowHelp();
    }
}
