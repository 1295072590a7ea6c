// The program's own class FindCommentsTabVM (named by FindCommentsTab and FindCommentsPane; no file holds
// it), written from its view's bindings and callers: the "Comments" tab of the comment search, the text
// to find in a comment's body and author and the comment id, written into the search parameters.
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class FindCommentsTabVM : BaseVM
    {
        public FindCommentsTabVM()
            : base("FindCommentsTabVM")
        {
        }

        public string Body { get; set; }

        public string Author { get; set; }

        public string CommentId { get; set; }

        public void SetSearchParamSelections(ref CommentSearchParams search_params)
        {
            search_params.body = Body;
            search_params.author = Author;
            search_params.id = CommentId;
        }
    }
}
