using System;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Pelvotor.Roamer.UI;
using Autodesk.Pelvotor.SelectionInspector.VM;
using Xunit;

namespace Pelvotor.Tests
{
    /// <summary>
    /// 010's comments pane and find comments, and 030's selection inspector, through their view models
    /// (those that run without WPF types) on the stand-in main document.
    /// </summary>
    [Collection("MainDocument")]
    public class CommentsAndInspectorTests
    {
        /// <summary>
        /// A unique display name keeps this set apart from sets that other tests add to the shared
        /// main document, which the name check on the results relies on.
        /// </summary>
        private static SelectionSet AddSetWithComments(Document document, params Comment[] comments)
        {
            var set = new SelectionSet(new ModelItemCollection()) { DisplayName = "Set " + Guid.NewGuid().ToString("N") };
            foreach (var c in comments) set.Comments.Add(c);
            document.SelectionSets.RootItem.Children.Add(set);
            return set;
        }

        /// <summary>
        /// Noon keeps the stored UTC time well inside the given local day; a midnight time would
        /// sit on the day boundary.
        /// </summary>
        private static Comment CommentOn(Document document, string body, DateTime localDay)
        {
            var comment = document.CreateCommentWithUniqueId(body, CommentStatus.New, new Assignee("ann"));
            comment.CreationDate = localDay.AddHours(12).ToUniversalTime();
            return comment;
        }

        // The find comments pane's tabs give the search; a date range finds only the comments made
        // between its two days (both days counted).
        [Fact]
        public void FindCommentsInADateRangeFindsOnlyTheCommentsMadeInIt()
        {
            Document document = Application.MainDocument;
            // One comment falls a day outside each end of the range, so both ends are shown to
            // count and nothing beyond them.
            var before = CommentOn(document, "before", new DateTime(2024, 1, 9));
            var first = CommentOn(document, "first day", new DateTime(2024, 1, 10));
            var last = CommentOn(document, "last day", new DateTime(2024, 1, 20));
            var after = CommentOn(document, "after", new DateTime(2024, 1, 21));
            var set = AddSetWithComments(document, before, first, last, after);
            try
            {
                var search = new CommentSearchParams { is_quick_find = false };
                // The one params value is passed by ref through each tab in turn, each adding its
                // part of the search.
                new FindCommentsTabVM { Author = "ann" }.SetSearchParamSelections(ref search);
                new FindCommentsDateModifiedTabVM
                {
                    DateModifiedMethod = UIDateModifiedMethod.DateRange,
                    DateRange = UIDateRange.Between,
                    FirstDate = new DateTime(2024, 1, 10),
                    SecondDate = new DateTime(2024, 1, 20),
                }.SetSearchParamSelections(ref search);
                new FindCommentsSourceTabVM().SetSearchParamSelections(ref search);

                using (var found = new CommentSearch(document, search))
                {
                    // Results come in the set's order, and only the two days inside the range
                    // match.
                    Assert.Equal(new[] { "first day", "last day" }, found.Results.Select(r => r.body).ToArray());
                    Assert.All(found.Results, r => Assert.Equal(set.DisplayName, r.name));

                    // A result made current shows its set's comments, that comment selected.
                    found.Results[1].MakeCurrent();
                    CommentViewResult current = CommentView.GetCurrentComments(document);
                    // All four comments of the set are shown, including those outside the range;
                    // "last day" is third in the set, hence index 2.
                    Assert.Equal(4, current.comments.Count);
                    Assert.Equal(2, current.selected_comment_index);
                }
            }
            finally
            {
                // The main document is shared by the test collection, so the set and current
                // comments are removed even when an assertion fails.
                document.SelectionSets.RootItem.Children.Remove(set);
                CommentView.ClearCurrentComments(document);
            }
        }

        // A comment edited in the edit dialog's view model is written back to the document's current
        // comments as the comments pane does (a copy edited, the list copied and handed back).
        [Fact]
        public void CommentEditedThroughTheDialogIsReadBackFromTheDocument()
        {
            Document document = Application.MainDocument;
            var comment = CommentOn(document, "check the duct", DateTime.Today);
            var set = AddSetWithComments(document, comment);
            try
            {
                CommentView.SetCurrentComments(document, "SelectionSets", set, null, 0);
                var vm = new EditCommentDialogVM(comment);
                Assert.Equal("check the duct", vm.Body);
                Assert.Equal(CommentStatus.New, vm.Status.Value);

                vm.Body = "duct moved";
                vm.Status = CommentUtils.CommentStatuses.Single(s => s.Value == CommentStatus.Resolved);
                // The dialog edits a copy; the original comment keeps its body, as the last
                // assertion checks.
                Comment edited = comment.CreateCopy();
                edited.Body = vm.Body;
                edited.Status = vm.Status.Value;
                // The current comments are copied, one entry replaced and the whole list handed
                // back, as the comments pane does.
                CommentCollection comments = document.CurrentComments.CreateCopy();
                comments[0] = edited;
                CommentElement.UpdateComments(document, comments);

                CommentSearchResult read = Assert.Single(CommentView.GetCurrentComments(document).comments);
                Assert.Equal("duct moved", read.body);
                Assert.Equal(LcOpComment.EStatus.Resolved, read.status);
                // Same id, so the entry read back is the edited copy of the same comment, not a
                // new one.
                Assert.Equal((ulong)comment.Id, read.id);
                Assert.Equal("check the duct", comment.Body);
            }
            finally
            {
                document.SelectionSets.RootItem.Children.Remove(set);
                CommentView.ClearCurrentComments(document);
            }
        }

        // The selection inspector lists the items of the current selection, each with the values of its
        // columns (by default the item's name and class).
        [Fact]
        public void SelectionInspectorListsTheSelectedItemsWithTheirColumnValues()
        {
            Document document = Application.MainDocument;
            var wall = new ModelItem("Wall");
            var node = new PropertyCategory("LcOaNode", "Item");
            // Only the wall gets a name property; the door has none.
            node.Properties.Add(new DataProperty("LcOaSceneBaseUserName", "Name", VariantData.FromDisplayString("Wall 1")));
            wall.PropertyCategories.Add(node);
            var door = new ModelItem("Door");
            document.CurrentSelection.CopyFrom(new[] { wall, door });
            var vm = new SelectionInspectorVM { EnableUpdating = true };
            try
            {
                vm.UpdateSelectionAndColumns(true);

                Assert.Equal(2, vm.Count);
                ModelItemVM first = vm.GetAtIndex(0);
                Assert.Equal(wall, first.NWModelItem);
                // Two columns by default, name then class; no class property is given, so the
                // second value is none.
                Assert.Equal(2, first.Properties.Count);
                Assert.Equal("Wall 1", first.Properties[0].ToDisplayString());
                Assert.True(first.Properties[1].IsNone);
                Assert.Equal(door, vm.GetAtIndex(1).NWModelItem);
                // An index past the end gives null rather than throwing.
                Assert.Null(vm.GetAtIndex(2));
            }
            finally
            {
                vm.Dispose();
                document.CurrentSelection.Clear();
            }
        }
    }
}
