namespace Autodesk.Pelvotor.Gui.Roamer
{
  using Autodesk.Windows;

  /// <summary>
  /// Base class for QAT switch buttons and split buttons.
  /// </summary>
  public abstract class QATCommandVM : QATTreeItem
  {
    /// <summary>
    /// The item contained in the view model.
    /// </summary>
    public RibbonItem Item { get; }

    /// <summary>
    /// Creates a new command
    /// </summary>
    protected QATCommandVM(string type, RibbonItem item) : base(type)
    {
      // The ribbon item is kept by reference and handed back when the dialog saves.
      Item = item;
    }
  }
}
