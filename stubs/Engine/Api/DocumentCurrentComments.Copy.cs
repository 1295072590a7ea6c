// Host API stand-in (Autodesk.Pelvotor.Api.DocumentCurrentComments, partial): a copy of the current
// comments that a caller edits and hands back (CommentElement.UpdateComments). The list is new, its
// comments are the same ones, so a comment read from Value is found (and removed) in the copy.
namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentCurrentComments
    {
        /// <summary>Icon resource of the item whose comments are current (CommentView.SetCurrentComments).</summary>
        internal string IconResourceName { get; set; }

        public CommentCollection CreateCopy()
        {
            var copy = new CommentCollection();
            foreach (var c in Value) copy.Add(c);
            return copy;
        }
    }
}
