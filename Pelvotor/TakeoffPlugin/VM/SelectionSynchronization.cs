using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// The item-view tree row selected last (its id, null for none, and table kind), against which the
    /// workbook synchronizes the next selection.
    /// </summary>
    public class LastSelection
    {
        public LastSelection(long? id, LcTkTableEnum type)
        {
            Update(id, type);
        }

        public long? Id { get; private set; }

        public LcTkTableEnum Type { get; private set; }

        public void Update(long? id, LcTkTableEnum type)
        {
            Id = id;
            Type = type;
        }
    }

    /// <summary>How the newly selected tree row stands to the one selected before.</summary>
    public enum SelectionRelation
    {
        None,
        ItemToStepResource,
        StepResourceToItem,
        StepResourceToStepResource
    }

    /// <summary>
    /// The relation between the last and the current tree row, and the objects selection carried over to
    /// the current row (null when nothing is carried over).
    /// </summary>
    public class SelectionSynchronizationResult
    {
        public SelectionRelation relation;

        public TakeoffSelection selection;
    }
}
