namespace Autodesk.Pelvotor.Gui.Roamer
{
  using Autodesk.Pelvotor.Gui.Common.VM;

  /// <summary>
  /// Base class for the items that are used in the Customize QAT tree view
  /// </summary>
  public abstract class QATTreeItem : BaseVM
  {
    private string m_text;

    /// <summary>
    /// The type string is passed to the base view model unchanged.
    /// </summary>
    protected QATTreeItem(string type) : base(type)
    {
    }

    public string Text
    {
      get => m_text;
      set
      {
        // Raises a change so the tree rows refresh when a text is set after construction.
        m_text = value;
        OnPropertyChanged("Text");
      }
    }
  }
}
