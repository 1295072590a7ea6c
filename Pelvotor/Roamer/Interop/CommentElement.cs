/*
 * Declares CommentElement with a public parameterless constructor that does no work.
 */
namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class CommentElement
  {
    public CommentElement()
    {
    }
  }
}
