using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Clash;
using Microsoft.Practices.Prism.Events;
using Xunit;

namespace Pelvotor.Tests
{
    public class ClashTests
    {
        // The results grid sorts its "Assigned To" column with the AssigneeComparer: assignees order
        // by display name, and a result nobody is assigned to sorts ahead of an assigned one.
        [Fact]
        public void AssigneeComparerOrdersResultsByAssignee()
        {
            var results = new List<Assignee>
            {
                new Assignee("id-z", "Zoe"),
                new Assignee(""),
                new Assignee("id-a", "Adam"),
            };
            IComparer<object> comparer = new AssigneeComparer(x => (Assignee)x);

            var sorted = results.Cast<object>().OrderBy(x => x, comparer).Cast<Assignee>().Select(a => a.DisplayName).ToList();

            Assert.Equal(new[] { "", "Adam", "Zoe" }, sorted);
        }

        // Two results nobody is assigned to are equal for the sort, whichever comes first.
        [Fact]
        public void AssigneeComparerTiesUnassignedResults()
        {
            IComparer<object> comparer = new AssigneeComparer(x => (Assignee)x);
            object first = new Assignee(""), second = new Assignee("");

            Assert.Equal(0, comparer.Compare(first, second));
            Assert.Equal(0, comparer.Compare(second, first));
        }
    
        // The assign dialog's view model: a typed name is a valid assignment; the person the results
        // are already assigned to is refused unless notes go with it.
        [Fact]
        public void AssignDialogAcceptsNewAssigneeAndRefusesSameOneWithoutNotes()
        {
            var vm = new AssignToVM { PreviousAssigned = new Assignee("id-a", "Adam") };
            Assert.False(vm.DialogIsValid);

            vm.AssigneeString = "Zoe";
            Assert.True(vm.DialogIsValid);
            Assert.Equal("Zoe", vm.Assignee.DisplayName);

            vm.AssigneeString = "Adam";
            Assert.False(vm.DialogIsValid);
            vm.Notes = "please check";
            Assert.True(vm.DialogIsValid);
        }

        // Assigning results with different assignees (no previous assignee, as the results tab
        // sets it) starts the dialog on the test's default assignee: that pick is valid without notes.
        [Fact]
        public void AssignDialogAcceptsPickedAssigneeWithNoPreviousAssignee()
        {
            var vm = new AssignToVM { PreviousAssigned = null };
            vm.UpdateAssignees(new Assignee("id-d", "Dora"));

            Assert.Equal("Dora", vm.Assignee.DisplayName);
            Assert.True(vm.DialogIsValid);
        }

        // The clash event watcher defines the pane's options when it loads: the results grid's
        // columns (with their defaults, and what the grid stores in them read back), the time
        // formats; unloading takes them away again.
        [Fact]
        public void EventWatcherDefinesTheResultsColumnAndTimeFormatOptions()
        {
            var watcher = new ClashEventWatcherPlugin();
            watcher.OnLoaded();
            try
            {
                Assert.Equal(110.0, ResultsTabOptions.GetColumnWidth(ColumnMappingNames.Name));
                Assert.Equal(1, ResultsTabOptions.GetColumnPosition(ColumnMappingNames.Name));

                ResultsTabOptions.SetColumnState(ColumnMappingNames.Distance, 95.0, 4, false);
                Assert.Equal(95.0, ResultsTabOptions.GetColumnWidth(ColumnMappingNames.Distance));
                Assert.False(ResultsTabOptions.GetColumnVisible(ColumnMappingNames.Distance));

                string clashTime;
                Assert.True(ClashTimeFormatOptions.OptionSet.GetWideString("clashtime", out clashTime));
                Assert.Equal("HH:mm:ss dd-MM-yyyy", clashTime);
            }
            finally
            {
                watcher.OnUnloading();
            }
        }

        // The results grid's quick filters (its "filter by status / assigned to" commands) on results:
        // a status filter keeps the results of that status, an assigned-to filter those assigned to
        // the name, in any case; a result group with no results is never filtered out.
        [Fact]
        public void QuickFiltersKeepResultsOfTheStatusAndAssignee()
        {
            var active = new ClashResult { Status = ClashResultStatus.Active, AssignedTo = new Assignee("id-z", "Zoe") };
            var resolved = new ClashResult { Status = ClashResultStatus.Resolved };
            var emptyGroup = new ClashResultGroup();

            QuickFilter byStatus = new StatusQuickFilter(ClashResultStatus.Active);
            Assert.False(byStatus.IsFilteredOut(active));
            Assert.True(byStatus.IsFilteredOut(resolved));
            Assert.False(byStatus.IsFilteredOut(emptyGroup));

            QuickFilter byAssignee = new AssignedToQuickFilter("zoe");
            Assert.False(byAssignee.IsFilteredOut(active));
            Assert.True(byAssignee.IsFilteredOut(resolved));
        }
        // The pane's service (ClashService) on its own. The pane joins it with its UI service, which
        // gives it the list of test view models its Dispose needs; under Mono that class cannot load
        // once the assembly's types have been enumerated (ClashIssueVM holds WPF-typed data), so the
        // service is made on a main document of its own, which its document handlers stay on.
        private static void WithService(Action<ClashService> edit)
        {
            var previous = Application.MainDocument;
            Application.MainDocument = new Document();
            try { edit(new ClashService(new EventAggregator())); }
            finally { Application.MainDocument = previous; }
        }

        // Changing a result's status through the service: approving it records who approved it.
        [Fact]
        public void ServiceApprovesAResultRecordingTheApprover()
        {
            var result = new ClashResult { Status = ClashResultStatus.Active };

            WithService(service => service.TestsEditResultStatus(result, ClashResultStatus.Approved, new Assignee("id-a", "Adam")));

            Assert.Equal(ClashResultStatus.Approved, result.Status);
            Assert.Equal("Adam", result.ApprovedBy.DisplayName);
        }

        // Assigning a result through the service.
        [Fact]
        public void ServiceAssignsAResult()
        {
            var result = new ClashResult();

            WithService(service => service.TestsEditResultAssignedTo(result, new Assignee("id-z", "Zoe")));

            Assert.Equal("Zoe", result.AssignedTo.DisplayName);
        }

        // The results tab asks whether a result view is animating (to enable "save viewpoint")
        // before the service has used its highlighter.
        [Fact]
        public void ServiceAnswersIsAnimatingBeforeTheHighlighterIsUsed()
        {
            WithService(service => Assert.False(service.IsAnimating));
        }
    }
}
