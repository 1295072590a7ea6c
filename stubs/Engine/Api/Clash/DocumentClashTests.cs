// Engine stand-in: host API document clash tests (Api.Clash): holds the tests and results callers add
// and applies the edits they ask for. Running a test is the engine's clash detection, which is not
// here: a test's results are the ones the document holds for it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api.Clash
{
    public class DocumentClashTests
    {
        public List<ClashTest> Tests { get; } = new List<ClashTest>();

        public event EventHandler<SavedItemChangedEventArgs> Changed;

        private void OnChanged(SavedItemChangedAction action)
        {
            Changed?.Invoke(this, new SavedItemChangedEventArgs(action));
        }

        public SavedItem ResolveGuid(Guid guid) { return null; }

        public void TestsAddCopy(ClashTest test) { Tests.Add(test); OnChanged(SavedItemChangedAction.Insert); }
        public void TestsAddCopy(GroupItem parent, SavedItem item) { }
        public void TestsInsertCopy(GroupItem parent, int index, SavedItem item) { }
        public void TestsMove(GroupItem oldParent, int oldIndex, GroupItem newParent, int newIndex) { }
        public void TestsRemove(GroupItem parent, SavedItem item) { }
        public void TestsRemove(ClashTest test) { Tests.Remove(test); OnChanged(SavedItemChangedAction.Remove); }
        public void TestsClear() { Tests.Clear(); OnChanged(SavedItemChangedAction.Reset); }
        public void TestsClearResults(ClashTest test) { test.Children.Clear(); }
        public void TestsCompactTest(ClashTest test)
        {
            foreach (var r in test.Children.Where(r => r.Status == ClashResultStatus.Resolved).ToList()) test.Children.Remove(r);
        }
        public void TestsCompactAllTests() { foreach (var t in Tests) TestsCompactTest(t); }
        public void TestsRunTest(ClashTest test) { test.LastRun = DateTime.Now; test.Status = ClashTestStatus.Ok; }
        public void TestsRunAllTests() { foreach (var t in Tests) TestsRunTest(t); }
        public void TestsEditTestFromCopy(ClashTest oldTest, ClashTest newTest)
        {
            oldTest.DisplayName = newTest.DisplayName;
            oldTest.TestType = newTest.TestType;
            oldTest.Tolerance = newTest.Tolerance;
        }
        public void TestsEditDisplayName(SavedItem item, string name) { }
        public void TestsEditResultComments(IClashResult issue, CommentCollection comments) { }
        public void TestsEditResultDescription(IClashResult issue, string desc) { issue.Description = desc; }
        public void TestsEditResultStatus(IClashResult issue, ClashResultStatus status, Assignee currentUser)
        {
            issue.Status = status;
            if (status == ClashResultStatus.Approved && currentUser != null)
            {
                issue.ApprovedBy = currentUser.DisplayName;
                issue.ApprovedTime = DateTime.Now;
            }
        }
        public void TestsEditResultPriority(IClashResult issue, int priority) { issue.Priority = priority; }
        public void TestsEditResultAssignedTo(IClashResult issue, Assignee assignedTo) { issue.AssignedTo = assignedTo?.DisplayName; }
        public void TestsEditResultApprovedBy(IClashResult issue, Assignee approvedBy) { issue.ApprovedBy = approvedBy?.DisplayName; }
        public void TestsEditResultApprovedTime(IClashResult issue, DateTime approvedTime) { issue.ApprovedTime = approvedTime; }
        public void TestsSortTests(ClashTestSortMode sortBy, ClashSortDirection direction) { }
        public void TestsSortResults(ClashTest test, ClashResultSortMode sortBy, ClashSortDirection direction, Point3D center) { }
    }
}
