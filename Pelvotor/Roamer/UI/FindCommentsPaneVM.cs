// The program's own class FindCommentsPaneVM (named by FindCommentsPane; no file holds it), written from
// its view's bindings and callers: the find comments pane's results. FindComments runs a comment search
// (029 CommentSearch) over the main document and lists what it finds; ClearSearchResults empties the
// list. A result's Status is its status name, which the list's status sorter (CommentStatusComparer)
// reads back.
using System.Collections.ObjectModel;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class FindCommentsPaneVM : BaseVM
    {
        public FindCommentsPaneVM()
            : base("FindCommentsPaneVM")
        {
            SearchResults = new ObservableCollection<CommentSearchResultVM>();
        }

        public ObservableCollection<CommentSearchResultVM> SearchResults { get; private set; }

        public void ClearSearchResults()
        {
            SearchResults.Clear();
        }

        public void FindComments(CommentSearchParams search_params)
        {
            SearchResults.Clear();
            using (var search = new CommentSearch(Application.MainDocument, search_params))
            {
                foreach (var result in search.Results)
                {
                    SearchResults.Add(new CommentSearchResultVM
                    {
                        Icon = IconsHelper.LookupIcon(result.icon_resource_name),
                        Name = result.name,
                        Body = result.body,
                        Date = result.date.ToLocalTime(),
                        Author = result.author,
                        CommentId = result.id,
                        Status = ((CommentStatus)result.status).ToString(),
                        CommentSearchResult = result,
                    });
                }
            }
        }
    }
}
