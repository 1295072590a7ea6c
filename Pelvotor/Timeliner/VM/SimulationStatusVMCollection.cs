using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// The statuses a task type's status can be set to (the fixed hidden, created and deleted ones first,
    /// then one per appearance of the document); the configure tab's views bind to it.
    /// </summary>
    public class SimulationStatusVMCollection : ObservableCollection<SimulationStatusVM>
    {
        public void AddRange(IEnumerable<SimulationStatusVM> statuses)
        {
            foreach (var status in statuses)
            {
                Add(status);
            }
        }
    }
}
