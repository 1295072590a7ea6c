/*
 * Describes the saved placement of dialogs and dock windows, keyed by LayoutId: location and size,
 * floating geometry, dock side, and closed and auto-hide state. A dock layout holds child window
 * layouts, and a group layout is both a child and a parent, so groups can nest.
 */
using System.Collections.ObjectModel;
using System.Drawing;
namespace PelvoTor.Gui.Interface
{
  public interface IDialogControlLayout
  {
    string LayoutId { get; set; }
  }
  public interface IWndLayout : IDialogControlLayout
  {
    Point Location { get; set; }
    Size Size { get; set; }
  }
  public interface IDockWindowLayout : IWndLayout
  {
    Size FloatingSize { get; set; }
    Point FloatingLocation { get; set; }
    DockPosition DockPosition { get; set; }
    bool Closed { get; set; }
    bool AutoHide { get; set; }
  }
  public interface IDockLayout
  {
    void Add(IDockWindowLayout childLayout);
    IDockWindowLayout Add(IDockWindow childWnd);
    IDockGroupLayout Add(IDockGroup childGroup);
    IDockGroupLayout CreateGroup(DockGroupType style);
    ReadOnlyCollection<IDockWindowLayout> ChildWindows { get; }
    IDockWindowLayout FindWindow(string wndId);
  }
  public interface IDockGroupLayout : IDockLayout, IDockWindowLayout
  {
    DockGroupType GroupType { get; set; }
    int ActiveTabIndex { get; set; }
    Size CalculateSize();
  }
}
