/*
 * Describes a tree of layout items that arrange controls. Each item carries cell and layout
 * properties, a kind and a name. Containers hold children and can create nested flow, grid,
 * scroll, spacer and split panels. A split layout is not a container itself: children go into its
 * two panes.
 */
using System.Windows.Forms;
namespace PelvoTor.Gui.Interface
{
  public interface IControlLayoutItem
  {
    CellProperties CellProperties { get; set; }
    LayoutProperties LayoutProperties { get; set; }
    ControlLayoutType LayoutType { get; }
    string Name { get; set; }
  }
  public interface IControlLayout : IControlLayoutItem
  {
    void Add(IControlLayoutItem child);
    /// <summary>
    /// The three AddControl overloads accept a logical composite, a logical control or a plain
    /// Windows Forms control, and each returns the layout item that now places it.
    /// </summary>
    IControlLayoutItem AddControl(ILogicalComposite component);
    IControlLayoutItem AddControl(ILogicalControl ctrl);
    IControlLayoutItem AddControl(Control winformsCtrl);
    void RemoveControl(ILogicalControl ctrl);
    void RemoveControl(Control winformsCtrl);
    void RemoveControl(string controlName);
    void Clear();
    IFlowLayout AddFlowPanel(LayoutDirection flowDirection, bool wrap);
    IGridLayout AddGridPanel();
    IControlLayout AddScrollPanel();
    IControlLayoutItem AddSpacer();
    ISplitLayout AddSplitPanel(NWOrientation split, SplitPane fixPane, bool fixSplitter);
    IControlLayoutItem Control(int index);
    int ControlCount();
  }
  public interface IFlowLayout : IControlLayout
  {
    LayoutDirection Flow { get; set; }
    bool Wrap { get; set; }
  }
  public interface IGridLayout : IControlLayout
  {
    bool EqualColumns { get; set; }
    bool EqualRows { get; set; }
  }
  public interface ISplitLayout : IControlLayoutItem
  {
    SplitPane FixedPane { get; set; }
    bool FixedSplitter { get; set; }
    IControlLayout Pane1 { get; }
    IControlLayout Pane2 { get; }
    NWOrientation Split { get; set; }
  }
}
