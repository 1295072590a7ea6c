namespace Autodesk.Pelvotor.Roamer.Interop
{
  /// <summary>
  /// Has no members beyond the default constructor.
  /// </summary>
  public class CommentElement
  {
    public CommentElement()
    {
    }
  }
}
