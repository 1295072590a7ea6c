namespace Autodesk.Pelvotor.Gui.Roamer
{
  /// <summary>
  /// View model for QAT separators in the Customize QAT tree view
  /// </summary>
  public class QATSeparatorVM : QATTreeItem
  {
    /// <summary>
    /// Separators carry no ribbon item; a fresh RibbonSeparator is created on save.
    /// </summary>
    public QATSeparatorVM() : base("QATSeparatorVM")
    {
    }
  }
}
