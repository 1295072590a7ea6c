namespace Autodesk.Pelvotor.Roamer.Interop
{
  /// <summary>
  /// Receives the engine's request to show the add-comment dialog (see CommentDialogManager).
  /// </summary>
  public interface ICommentDialogListener
  {
    void AddCommentDialog();
  }
}
