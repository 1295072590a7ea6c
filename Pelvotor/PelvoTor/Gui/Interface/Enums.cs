/*
 * Shared enumerations for the GUI layer: layout item kinds, docking sides, alignment, dialog
 * buttons and results, and command types and styles.
 */
using System;
namespace PelvoTor.Gui.Interface
{
  public enum ControlLayoutType
  {
    SimpleControl, ControlRef, Panel, SplitterPanel, GridPanel, FlowPanel, Spacer
  };
  /// <summary>
  /// Flags with one bit per side, so sides combine: Top | Left is 5. IDock.DisableDocking holds
  /// such a combination, and None (0) marks no side.
  /// </summary>
  [Flags]
  public enum DockPosition
  {
    None = 0, Top = 1, Bottom = 2, Left = 4, Right = 8, Fill = 16
  };
  public enum AlignH
  {
    Left, Center, Right
  };
  public enum AlignV
  {
    Top, Center, Bottom
  };
  public enum NWDirection
  {
    None, Horizontal, Vertical, Both
  };
  public enum SplitPane
  {
    Pane1, Pane2, None
  };
  public enum DialogButtons
  {
    OK, OKCancel, OKCancelHelp, OKCancelApply, YesNo, YesNoCancel, AcceptRejectHelp,
    ApplyCancelHelp, OKCancelApplyHelp, RetryCancel, AbortRetryIgnore, None
  };
  public enum DialogButtonID
  {
    Button1, Button2, Button3, Button4
  };
  public enum DockGroupType
  {
    Tab, HorizontalTile, VerticalTile
  };
  public enum NWDialogResult
  {
    OK, Cancel, Apply, Yes, No, Accept, Reject, Abort, Retry, Ignore,
    None
  };
  public enum CursorStyle
  {
    Default, Arrow, Cross, Help, Wait, Hand, NotAllowed
  };
  /// <summary>
  /// Default is a third value alongside False and True; its value is 2, so an int cast of a bool
  /// yields only False or True, never Default.
  /// </summary>
  public enum TriStateBool
  {
    False, True, Default
  };
  public enum NWCommandBarEventType
  {
    DockPosition
  };
  /// <summary>
  /// CommandRefCollection.FindSeparator and FindPlaceholder test each entry's CommandType against
  /// Separator and Placeholder.
  /// </summary>
  public enum NWCommandType
  {
    BaseCommand, CommandRef, Separator, Placeholder, Menu, PopupMenu, Toolbar,
    Control, Undefined, PluginRef
  };
  public enum NWCommandStyle
  {
    Default, TextOnly, ImageOnly, TextImage
  };
  public enum NWDropDownStyle
  {
    Default,
    None,
    Unfold,
    Slide,
    Fade,
    Random
  }
  public enum ButtonMenuStyle
  {
    None,
    Standard,
    Radio,
    Active
  }
  public enum ControlCommandType
  {
    Popup,
    Embedded,
    Undefined
  }
  public enum NWOrientation
  {
    Horizontal,
    Vertical
  }
  public enum LayoutDirection
  {
    TopDown,
    BottomUp,
    LeftToRight,
    RightToLeft
  }
}
