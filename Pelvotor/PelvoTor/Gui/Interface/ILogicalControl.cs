/*
 * Splits a control into a logical side, which holds state and events, and the physical side it
 * reaches through PhysicalControl. Composites nest logical children, which are reached by index or
 * by name. Containers add and remove children and own the IControlLayout that places them.
 */
using System;
using System.Drawing;
namespace PelvoTor.Gui.Interface
{
  public interface ILogicalControl : IHelp, IContextMenu
  {
    ILogicalComposite ParentControl { get; set; }
    IPhysicalControl PhysicalControl { get; set; }
    /// <summary>
    /// EventReceiver has the object-and-EventArgs signature, so it can be subscribed directly to
    /// any EventHandler event.
    /// </summary>
    void EventReceiver(object sender, EventArgs e);
    event EventHandler LogicChanged;
    event EventHandler FocusChanged;
    event EventHandler SizeChanged;
    event EventHandler Moved;
    string Name { get; set; }
    string ToolTip { get; set; }
    bool Enabled { get; set; }
    bool Hidden { get; set; }
    bool Visible { get; set; }
    bool AutoSize { get; set; }
    bool ExternalSpacing { get; set; }
    string ErrorText { get; set; }
    bool ShowError { get; set; }
    bool HasFocus();
    void SetFocus();
    void Refresh();
    Size Size { get; set; }
    Point Location { get; }
    CursorStyle Cursor { get; set; }
    NWDialogResult ShowDialog(DialogButtons buttonCombi);
    NWDialogResult ShowDialog(DialogButtons buttonCombi, string caption);
  }
  public interface ILogicalComposite : ILogicalControl
  {
    string Title { get; set; }
    event ChildLogicChangeHandler ChildLogicChanged;
    bool InitializeComposite();
    int ControlCount { get; }
    object GetControl(string controlName);
    /// <summary>
    /// Both the indexer and GetControl return object, so callers must cast each child to the type
    /// they expect.
    /// </summary>
    object this[int index] { get; }
    bool ShowBorder { get; set; }
    bool InternalSpacing { get; set; }
    object DefaultFocus { get; set; }
    void RefreshLayout(bool force);
  }
  public interface ILogicalContainer : ILogicalComposite
  {
    bool InitializeContainer();
    void AddControl(ILogicalControl child);
    void RemoveControl(ILogicalControl child);
    IControlLayout Layout { get; }
  }
}
