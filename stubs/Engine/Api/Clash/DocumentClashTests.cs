// Engine stand-in: host API document clash tests (Api.Clash): holds the tests and results callers add
// and applies the edits and sorts they ask for, telling Changed. Running a test is the engine's clash
// detection, which is not here: a test's results are the ones the document holds for it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api.Clash
{
    public class DocumentClashTests
    {
        public ClashTestFolder Value { get; } = new ClashTestFolder();

        public SavedItemCollection Tests { get { return Value.Children; } }

        public event EventHandler<SavedItemChangedEventArgs> Changed;

        private void Raise(SavedItemChangedAction action, SavedItem item, GroupItem oldParent, int oldIndex, GroupItem newParent, int newIndex)
        {
            Changed?.Invoke(this, new SavedItemChangedEventArgs(action) { OldItem = item, NewItem = item, OldParent = oldParent, OldIndex = oldIndex, NewParent = newParent, NewIndex = newIndex });
        }

        // An item's values changed (with its contents, for a group).
        private void Altered(SavedItem item, bool contents = false)
        {
            var parent = item.Parent;
            int index = parent == null ? -1 : parent.Children.IndexOf(parent.Children.FirstOrDefault(c => c.Guid == item.Guid));
            Raise(contents ? SavedItemChangedAction.ChildrenChanged : SavedItemChangedAction.Altered, item, parent, index, parent, index);
        }

        private void AlteredWithParents(SavedItem item)
        {
            Altered(item);
            for (var p = item.Parent; p != null && !(p is ClashTestFolder); p = p.Parent)
                Altered(p);
        }

        public SavedItem ResolveGuid(Guid guid)
        {
            return SavedItem.FindByGuid(Value, guid);
        }

        public void TestsAddCopy(ClashTest test) { TestsAddCopy(Value, test); }
        public void TestsAddCopy(GroupItem parent, SavedItem item) { TestsInsertCopy(parent, parent.Children.Count, item); }
        public void TestsInsertCopy(GroupItem parent, int index, SavedItem item)
        {
            var copy = item.CreateCopy();
            index = Math.Min(index, parent.Children.Count);
            parent.Children.Insert(index, copy);
            Raise(SavedItemChangedAction.Added, copy, null, -1, parent, index);
        }
        public void TestsMove(GroupItem oldParent, int oldIndex, GroupItem newParent, int newIndex)
        {
            var item = oldParent.Children[oldIndex];
            oldParent.Children.RemoveAt(oldIndex);
            newIndex = Math.Min(newIndex, newParent.Children.Count);
            newParent.Children.Insert(newIndex, item);
            Raise(SavedItemChangedAction.Moved, item, oldParent, oldIndex, newParent, newIndex);
        }
        public void TestsRemove(GroupItem parent, SavedItem item)
        {
            var child = parent.Children.FirstOrDefault(c => c.Guid == item.Guid);
            if (child == null)
                return;
            int index = parent.Children.IndexOf(child);
            parent.Children.RemoveAt(index);
            Raise(SavedItemChangedAction.Deleted, child, parent, index, null, -1);
        }
        public void TestsRemove(ClashTest test) { TestsRemove(Value, test); }
        public void TestsClear() { Value.Children.Clear(); Raise(SavedItemChangedAction.Reset, null, null, -1, null, -1); }
        public void TestsClearResults(ClashTest test) { test.Children.Clear(); Altered(test, true); }
        public void TestsCompactTest(ClashTest test)
        {
            foreach (var r in test.Children.OfType<IClashResult>().Where(r => r.Status == ClashResultStatus.Resolved).Cast<SavedItem>().ToList())
                test.Children.Remove(r);
            Altered(test, true);
        }
        public void TestsCompactAllTests() { foreach (var t in Value.Children.OfType<ClashTest>()) TestsCompactTest(t); }
        /// <summary>
        /// Here a run only stamps LastRun with the local time and sets the status to Ok. The test's
        /// results stay exactly as they were, whereas the host's run replaces them with the clashes
        /// it finds.
        /// </summary>
        public void TestsRunTest(ClashTest test) { test.LastRun = DateTime.Now; test.Status = ClashTestStatus.Ok; Altered(test, true); }
        public void TestsRunAllTests() { foreach (var t in Value.Children.OfType<ClashTest>()) TestsRunTest(t); }
        public void TestsEditTestFromCopy(ClashTest oldTest, ClashTest newTest) { oldTest.CopySettingsFrom(newTest); Altered(oldTest); }
        public void TestsEditDisplayName(SavedItem item, string name) { item.DisplayName = name; Altered(item); }
        public void TestsEditResultComments(IClashResult issue, CommentCollection comments)
        {
            issue.Comments.Clear();
            foreach (var c in comments) issue.Comments.Add(c);
            AlteredWithParents((SavedItem)issue);
        }
        public void TestsEditResultDescription(IClashResult issue, string desc) { issue.Description = desc; AlteredWithParents((SavedItem)issue); }
        public void TestsEditResultStatus(IClashResult issue, ClashResultStatus status, Assignee currentUser)
        {
            issue.Status = status;
            if (status == ClashResultStatus.Approved && currentUser != null)
            {
                issue.ApprovedBy = currentUser;
                issue.ApprovedTime = DateTime.Now;
            }
            AlteredWithParents((SavedItem)issue);
        }
        public void TestsEditResultPriority(IClashResult issue, int priority) { issue.Priority = priority; AlteredWithParents((SavedItem)issue); }
        public void TestsEditResultAssignedTo(IClashResult issue, Assignee assignedTo) { issue.AssignedTo = assignedTo; AlteredWithParents((SavedItem)issue); }
        public void TestsEditResultApprovedBy(IClashResult issue, Assignee approvedBy) { issue.ApprovedBy = approvedBy; AlteredWithParents((SavedItem)issue); }
        public void TestsEditResultApprovedTime(IClashResult issue, DateTime approvedTime) { issue.ApprovedTime = approvedTime; AlteredWithParents((SavedItem)issue); }
        public void TestsSortTests(ClashTestSortMode sortBy, ClashSortDirection direction)
        {
            if (sortBy == ClashTestSortMode.None)
                return;
            Sort(Value, item =>
            {
                var test = item as ClashTest;
                if (sortBy == ClashTestSortMode.Status) return test?.Status;
                if (sortBy == ClashTestSortMode.LastRun) return test?.LastRun;
                return item.DisplayName;
            }, direction);
        }

        // A test's results, and those in its groups, by the value sorted on (Level and GridIntersection:
        // the grid intersection of the active grid system closest to the result's centre).
        public void TestsSortResults(ClashTest test, ClashResultSortMode sortBy, ClashSortDirection direction, Point3D center)
        {
            if (test == null || sortBy == ClashResultSortMode.None)
                return;
            var grids = Application.MainDocument.Grids.ActiveSystem;
            Func<SavedItem, object> key = item =>
            {
                var result = (IClashResult)item;
                switch (sortBy)
                {
                    case ClashResultSortMode.Status: return result.Status;
                    case ClashResultSortMode.Distance: return result.Distance;
                    case ClashResultSortMode.AssignedTo: return result.AssignedTo?.DisplayName;
                    case ClashResultSortMode.Found: return result.CreatedTime;
                    case ClashResultSortMode.Approved: return result.ApprovedTime;
                    case ClashResultSortMode.ApprovedBy: return result.ApprovedBy?.DisplayName;
                    case ClashResultSortMode.Priority: return result.Priority;
                    case ClashResultSortMode.Level: return grids?.ClosestIntersection(result.Center)?.Level?.Elevation;
                    case ClashResultSortMode.GridIntersection: return grids?.ClosestIntersection(result.Center)?.DisplayName;
                }
                return result.DisplayName;
            };
            Sort(test, key, direction);
            foreach (var group in test.Children.OfType<ClashResultGroup>())
                Sort(group, key, direction);
        }

        // Puts a group's children in the order of their keys (equal keys keep their order).
        private void Sort(GroupItem group, Func<SavedItem, object> key, ClashSortDirection direction)
        {
            var children = group.Children.ToList();
            var sorted = direction == ClashSortDirection.Descending
                ? children.OrderByDescending(key, Comparer<object>.Default).ToList()
                : children.OrderBy(key, Comparer<object>.Default).ToList();
            foreach (var child in children)
                group.Detach(child);
            for (int i = 0; i < sorted.Count; i++)
                group.Insert(i, sorted[i]);
            Altered(group, true);
        }
    }
}
