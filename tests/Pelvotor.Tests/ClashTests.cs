using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Clash;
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
    }
}
