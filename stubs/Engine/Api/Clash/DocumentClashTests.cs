// Engine stand-in: host API document clash tests (Api.Clash): holds the tests and results callers add
// and applies the edits they ask for, telling Changed. Running a test is the engine's clash
// detection, which is not here: a test's results are the ones the document holds for it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api.Clash
{
    public class DocumentClashTests
    {
        public List<ClashTest> Tests { get; } = new List<ClashTest>();

        public event EventHandler<SavedItemChangedEventArgs> Changed;

        private void OnChanged(SavedItemChangedAction action, SavedItem item = null, GroupItem oldParent = null, GroupItem newParent = null, int oldIndex = -1, int newIndex = -1)
        {
            Changed?.Invoke(this, new SavedItemChangedEventArgs(action) { NewItem = item, OldItem = item, OldParent = oldParent, NewParent = newParent, OldIndex = oldIndex, NewIndex = newIndex });
        }

        public SavedItem ResolveGuid(Guid guid)
        {
            return Tests.Select(t => Find(t, guid)).FirstOrDefault(i => i != null);
        }

        private static SavedItem Find(SavedItem item, Guid guid)
        {
            if (item.Guid == guid)
                return item;
            var group = item as GroupItem;
            return group == null ? null : group.Children.Select(c => Find(c, guid)).FirstOrDefault(i => i != null);
        }

        public void TestsAddCopy(ClashTest test) { var copy = (ClashTest)test.CreateCopy(); Tests.Add(copy); OnChanged(SavedItemChangedAction.Reset, copy); }
        public void TestsAddCopy(GroupItem parent, SavedItem item) { TestsInsertCopy(parent, parent.Children.Count, item); }
        public void TestsInsertCopy(GroupItem parent, int index, SavedItem item)
        {
            var copy = item.CreateCopy();
            parent.Children.Insert(Math.Min(index, parent.Children.Count), copy);
            OnChanged(SavedItemChangedAction.ItemAndContentsChanged, parent, parent.Parent, parent.Parent);
        }
        public void TestsMove(GroupItem oldParent, int oldIndex, GroupItem newParent, int newIndex)
        {
            var item = oldParent.Children[oldIndex];
            oldParent.Children.RemoveAt(oldIndex);
            newParent.Children.Insert(Math.Min(newIndex, newParent.Children.Count), item);
            OnChanged(SavedItemChangedAction.Reset);
        }
        public void TestsRemove(GroupItem parent, SavedItem item)
        {
            var child = parent.Children.FirstOrDefault(c => c.Guid == item.Guid);
            if (child != null)
                parent.Children.Remove(child);
            OnChanged(SavedItemChangedAction.Reset);
        }
        public void TestsRemove(ClashTest test) { Tests.Remove(test); OnChanged(SavedItemChangedAction.Reset); }
        public void TestsClear() { Tests.Clear(); OnChanged(SavedItemChangedAction.Reset); }
        public void TestsClearResults(ClashTest test) { test.Children.Clear(); OnChanged(SavedItemChangedAction.Reset); }
        public void TestsCompactTest(ClashTest test)
        {
            foreach (var r in test.Children.OfType<IClashResult>().Where(r => r.Status == ClashResultStatus.Resolved).Cast<SavedItem>().ToList())
                test.Children.Remove(r);
            OnChanged(SavedItemChangedAction.Reset);
        }
        public void TestsCompactAllTests() { foreach (var t in Tests) TestsCompactTest(t); }
        public void TestsRunTest(ClashTest test) { test.LastRun = DateTime.Now; test.Status = ClashTestStatus.Ok; OnChanged(SavedItemChangedAction.Reset); }
        public void TestsRunAllTests() { foreach (var t in Tests) TestsRunTest(t); }
        public void TestsEditTestFromCopy(ClashTest oldTest, ClashTest newTest) { oldTest.CopySettingsFrom(newTest); OnChanged(SavedItemChangedAction.Reset); }
        public void TestsEditDisplayName(SavedItem item, string name) { item.DisplayName = name; OnChanged(SavedItemChangedAction.Reset); }
        public void TestsEditResultComments(IClashResult issue, CommentCollection comments)
        {
            issue.Comments.Clear();
            foreach (var c in comments) issue.Comments.Add(c);
        }
        public void TestsEditResultDescription(IClashResult issue, string desc) { issue.Description = desc; }
        public void TestsEditResultStatus(IClashResult issue, ClashResultStatus status, Assignee currentUser)
        {
            issue.Status = status;
            if (status == ClashResultStatus.Approved && currentUser != null)
            {
                issue.ApprovedBy = currentUser;
                issue.ApprovedTime = DateTime.Now;
            }
            OnChanged(SavedItemChangedAction.Reset);
        }
        public void TestsEditResultPriority(IClashResult issue, int priority) { issue.Priority = priority; }
        public void TestsEditResultAssignedTo(IClashResult issue, Assignee assignedTo) { issue.AssignedTo = assignedTo; OnChanged(SavedItemChangedAction.Reset); }
        public void TestsEditResultApprovedBy(IClashResult issue, Assignee approvedBy) { issue.ApprovedBy = approvedBy; }
        public void TestsEditResultApprovedTime(IClashResult issue, DateTime approvedTime) { issue.ApprovedTime = approvedTime; }
        public void TestsSortTests(ClashTestSortMode sortBy, ClashSortDirection direction) { }
        public void TestsSortResults(ClashTest test, ClashResultSortMode sortBy, ClashSortDirection direction, Point3D center) { }
    }
}
