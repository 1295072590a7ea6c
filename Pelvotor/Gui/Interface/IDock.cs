using System;
using System.ComponentModel;
using System.Drawing;
namespace Autodesk.Pelvotor.Gui.Interface
{
  public interface IDock
  {
    string Name { get; set; }
    bool Visible { get; set; }
    bool Closed { get; set; }
    bool LimitSize { get; set; }
    IDockGroup DockGroup { get; set; }
    /// <summary>
    /// Flags of the sides where this window must not dock.
    /// </summary>
    DockPosition DisableDocking { get; set; }
  }
#if OLDER_COPY // older copy of IDockGroup: the newer one (IDockGroup.cs) is built
  public interface IDockGroup : IDock
  {
    void Add(IDock wnd);
    void Remove(int index);
    IDock this[int index] { get; }
    int Count { get; }
    void Show(bool visible);
    void Show(int index, bool visible);
    object DockGroupControl { get; set; }
  }
#endif
  public interface IDockWindow : IDock, IHelp
  {
    string Text { get; set; }
    bool LoadedFromLayout { get; set; }
    bool ToolbarStyle { get; set; }
    bool CanAutoHide { get; set; }
    bool Autohide { get; }
    bool AutohideActive { get; set; }
    bool AutoScroll { get; set; }
    bool Active { get; }
    void Activate();
    Size DefaultSize { get; set; }
    TriStateBool DisplayTitleBar { get; set; }
    TriStateBool ShowBorder { get; set; }
    /// <summary>
    /// Groups this window with wnd as tabs or tiles.
    /// </summary>
    void CreateGroup(DockGroupType groupType, IDockWindow wnd);
    Point ScreenLocation { get; }
    Size ScreenSize { get; }
    Rectangle ClientRectangle { get; }
    bool PerformRefresh { get; set; }
    event DockWindowClosedArgs.Handler ClosedChanged;
    event EventHandler AutohideChanged;
    event CancelEventHandler AutohideActiveChanging;
    event DockWindowAutohideArgs.Handler AutohideActiveChanged;
    /// <summary>
    /// Called to get the window's position when no saved layout supplies one.
    /// </summary>
    DefaultPositionCallback DefaultPosition { get; set; }
    bool Enabled { get; set; }
  }
}
