// Engine stand-in (Autodesk.Pelvotor.Roamer.Interop.CommentView, partial): the document's current
// comments as the comments pane lists them, and the panels that make an item's comments current.
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class CommentView
    {
        public static CommentViewResult GetCurrentComments(Document document)
        {
            var current = document.CurrentComments;
            var result = new CommentViewResult { comments = new List<CommentSearchResult>() };
            for (int i = 0; i < current.Value.Count; i++)
            {
                result.comments.Add(CommentSearch.MakeResult(current.Value[i], current.IconResourceName, current.Owner, (uint)i));
            }
            if (current.Index >= 0)
            {
                result.selected_comment_index = current.Index;
            }
            return result;
        }

        public static void SetCurrentComments(Document document, string ownerId, SavedItem item, string iconResourceName, int? index)
        {
            document.CurrentComments.IconResourceName = iconResourceName;
            document.CurrentComments.ChangeSource(ownerId, item.Comments, index ?? -1);
        }

        public static string GetCurrentCommentsOwner(Document document)
        {
            return document.CurrentComments.Owner;
        }

        public static void ClearCurrentComments(Document document)
        {
            document.CurrentComments.IconResourceName = null;
            document.CurrentComments.ClearSource();
        }
    }
}
