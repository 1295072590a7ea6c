namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// Specifies the three states of a checkbox.
    /// </summary>
    /// <remarks>
    /// This API differs from Windows.Forms, which uses values of Checked, Unchecked, and Indeterminate.
    /// </remarks>
    public enum NWCheckState
    {
        /// <summary>
        /// Indicates a checkbox is checked. The user cannot uncheck it.
        /// </summary>
        Checked,
        /// <summary>
        /// Indicates a checkbox is unchecked. The user cannot check it.
        /// </summary>
        Unchecked,
        /// <summary>
        /// Indicates a checkbox is in its indeterminate state. The user may check or uncheck it.
        /// </summary>
        Indeterminate
    }

    /// <summary>
    /// Specifies identifiers to indicate the return value of a dialog box.
    /// </summary>
    /// <remarks>
    /// This API differs from Windows.Forms, which uses values of OK, Cancel, Abort, Retry, Ignore, Yes, and No.
    /// Here Apply, Accept, and Abort are included; Restore is omitted.
    /// </remarks>
    public enum NWDialogResult
    {
        /// <summary>
        /// Indicates the dialog box return value is OK.
        /// </summary>
        OK,
        /// <summary>
        /// Indicates the dialog box return value is Cancel.
        /// </summary>
        Cancel,
        /// <summary>
        /// Indicates the dialog box return value is Apply.
        /// </summary>
        Apply,
        /// <summary>
        /// Indicates the dialog box return value is Yes.
        /// </summary>
        Yes,
        /// <summary>
        /// Indicates the dialog box return value is No.
        /// </summary>
        No,
        /// <summary>
        /// Indicates the dialog box return value is Accept.
        /// </summary>
        Accept,
        /// <summary>
        /// Indicates the dialog box return value is Reject.
        /// </summary>
        Reject,
        /// <summary>
        /// Indicates the dialog box return value is Abort.
        /// </summary>
        Abort,
        /// <summary>
        /// Indicates the dialog box return value is Retry.
        /// </summary>
        Retry,
        /// <summary>
        /// Indicates the dialog box return value is Ignore.
        /// </summary>
        Ignore,
        /// <summary>
        /// Nothing is returned from the dialog box.
        /// This means that the modal dialog is continuing to run.
        /// </summary>
        None,
        /// <summary>
        /// Yes To All (DialogButtons.YesNoToAllNo); Custom3 and Custom4 are the first two buttons of DialogButtons.ThreeCustom.
        /// </summary>
        YesToAll,
        Custom3,
        Custom4
    }

    /// <summary>
    /// Describes which directions a layout may resize in.
    /// </summary>
    public enum NWDirection
    {
        /// <summary>
        /// Layout cannot resize.
        /// </summary>
        None,
        /// <summary>
        /// Layout may resize horizontally.
        /// </summary>
        Horizontal,
        /// <summary>
        /// Layout may resize vertically.
        /// </summary>
        Vertical,
        /// <summary>
        /// Layout may resize in either direction.
        /// </summary>
        Both,
        // Other spellings the older dialogs use.
        X = Horizontal, Y = Vertical, XY = Both
    }

    /// <summary>
    /// Specifies identifiers to indicate a semantic position.
    /// </summary>
    public enum NWLocation
    {   
        /// <summary>
        /// Indicates the start of a layout.
        /// </summary>
        None,
        /// <summary>
        /// Indicates an image.
        /// </summary>
        Image,
        /// <summary>
        /// Indicates a text label.
        /// </summary>
        Label,
        /// <summary>
        /// Indicates where in the label hiearchical text is indented.
        /// </summary>
        Indent,
        /// <summary>
        /// Indicates where in the label an expansion icon is indented from.
        /// This location should never be set, as the UI control controls it.
        /// </summary>
        PlusMinus,
        /// <summary>
        /// Indicates a position to the right of a control's label area. 
        /// </summary>
        RightOfLabel,
        /// <summary>
        /// Indicates a state image. 
        /// </summary>
        /// <remarks>
        /// The Windows.Forms.TreeView class has state images that are displayed to the left of an item.
        /// </remarks>
        StateImage,
        /// <summary>
        /// Indicates a position above a control's client area.
        /// </summary>
        AboveClientArea,
        /// <summary>
        /// Indicates a position below a control's client area.
        /// </summary>
        BelowClientArea,
        /// <summary>
        /// Indicates a position to the right of a control's client area.
        /// </summary>
        RightOfClientArea,
        /// <summary>
        /// Indicates a position to the left of a control's client area.
        /// </summary>
        LeftOfClientArea
    }

    /// <summary>
    /// Specifies identifiers indicating which key was depressed when a mouse event occured.
    /// </summary>
    /// <remarks>
    /// This API differs from Windows.Forms, which uses values of None, Shift, Control, and Alt.
    /// </remarks>
    [System.Flags]
    public enum NWModifier
    {
        /// <summary>
        /// Indicates the event was not modified by any meta-key.
        /// </summary>
        None = 0,
        /// <summary>
        /// Indicates the event was modified by the shift key.
        /// </summary>
        Shift = 2,
        /// <summary>
        /// Indicates the event was modified by the control key.
        /// </summary>
        Control = 4,
        /// <summary>
        /// Indicates the event was modified by the alt key.
        /// </summary>
        Alt = 8
    }

    /// <summary>
    /// Defines constants that specify the mouse buttons.
    /// </summary>
    [System.Flags]
    public enum NWMouseButton
    {
        /// <summary>
        /// No buttons were pressed during the event.
        /// </summary>
        None = 0,
        /// <summary>
        /// Left button was pressed during the event.
        /// </summary>
        Left = 1,
        /// <summary>
        /// Middle button was pressed during the event.
        /// </summary>
        Middle = 2,
        /// <summary>
        /// Right button was pressed during the event.
        /// </summary>
        Right = 4,
        /// <summary>
        /// Wheel was pressed during the event.
        /// </summary>
        Wheel = 8
    }

    /// <summary>
    /// Specifies the type of selection a control allows.
    /// </summary>
    public enum NWSelectionMode
    {
        /// <summary>
        /// Multiple items in the control may be selected.
        /// </summary>
        Multi,
        /// <summary>
        /// No item in the control may be selected.
        /// </summary>
        None,
        /// <summary>
        /// A maximum of one item in the control may be selected.
        /// </summary>
        One
    }

    /// <summary>
    /// Specifies the type of a change that may occur to a numeric command.
    /// </summary>
    public enum NumericCommandEventType
    {
        /// <summary>
        /// Notifies the command that the value in the control is about to be changed.
        /// </summary>
        BeginChange,
        /// <summary>
        /// Notifies the command that the value in the control has been changed.
        /// </summary>
        Change,
        /// <summary>
        /// Notifies the command that the control is giving up the focus, after an upcoming change has been accepted or rejected.
        /// </summary>
        EndChange,
        /// <summary>
        /// A change reported after a delay (the control's value settled): named by the numeric commands.
        /// </summary>
        DelayedEvent,
    }

    /// <summary>
    /// Describes the return code value from a command. 
    /// </summary>
    public enum ReturnCode
    {
        /// <summary>
        /// The operation was successful, 
        /// </summary>
        Accepted = 1,
        /// <summary>
        /// The operation was not successful.
        /// </summary>
        Rejected = 0,
    }

    /// <summary>
    /// Specifies whether the control is expanded, collapsed, or neither. 
    /// </summary>
    /// <remarks>
    /// This API differs from Windows.Forms, which does not include this enum.
    /// </remarks>
    public enum TriStateBool
    {
        /// <summary>
        /// Specifies that the control is collapsed.
        /// </summary>
        False,
        /// <summary>
        /// Specifies that the control is expanded.
        /// </summary>
        True,
        /// <summary>
        /// Specifies that the control is neither expanded nor collapsed.
        /// </summary>
        Default
    }
}
