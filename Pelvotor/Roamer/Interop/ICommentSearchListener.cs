namespace Autodesk.Pelvotor.Roamer.Interop
{
  /// <summary>
  /// Told when the results of a running comment search change (see CommentSearchManager).
  /// </summary>
  public interface ICommentSearchListener
  {
    void OnSearchResultsChanged();
  }
}
