// Engine stand-in (Autodesk.Pelvotor.Roamer.Interop.CommentElement, partial): writes an edited list of
// comments back as the document's current comments, for the same owner and selected comment; the
// owner's panel saves them to its item when the current comments change.
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class CommentElement
    {
        public static void UpdateComments(Document document, CommentCollection comments)
        {
            var current = document.CurrentComments;
            int index = current.Index < comments.Count ? current.Index : comments.Count - 1;
            current.ChangeSource(current.Owner, comments, index);
        }
    }
}
