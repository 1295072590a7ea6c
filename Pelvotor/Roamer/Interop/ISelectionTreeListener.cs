namespace Autodesk.Pelvotor.Roamer.Interop
{
  /// <summary>
  /// Told by the native selection tree manager when its selection or its tree interfaces change
  /// (see SelectionTreeManager).
  /// </summary>
  public interface ISelectionTreeListener
  {
    void OnSelectionChanged();

    void OnTreeInterfacesChanged();
  }
}
