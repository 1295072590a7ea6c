// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.TakeoffSelection, the selected takeoff rows, per table.
// Edits between BeginEdit and EndEdit tell the Changed watchers once, at EndEdit.
using System;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class TakeoffSelection
    {
        private int m_edit_depth;

        public TakeoffSelection()
        {
            ItemGroups = new TakeoffTableSelection(this);
            Items = new TakeoffTableSelection(this);
            Steps = new TakeoffTableSelection(this);
            StepResources = new TakeoffTableSelection(this);
            ResourceGroups = new TakeoffTableSelection(this);
            Resources = new TakeoffTableSelection(this);
            Objects = new TakeoffTableSelection(this);
            ObjectSteps = new TakeoffTableSelection(this);
            ObjectResources = new TakeoffTableSelection(this);
        }

        public TakeoffTableSelection ItemGroups { get; private set; }
        public TakeoffTableSelection Items { get; private set; }
        public TakeoffTableSelection Steps { get; private set; }
        public TakeoffTableSelection StepResources { get; private set; }
        public TakeoffTableSelection ResourceGroups { get; private set; }
        public TakeoffTableSelection Resources { get; private set; }
        public TakeoffTableSelection Objects { get; private set; }
        public TakeoffTableSelection ObjectSteps { get; private set; }
        public TakeoffTableSelection ObjectResources { get; private set; }

        public void BeginEdit()
        {
            if (m_edit_depth++ == 0) SnapshotTables();
        }

        public void EndEdit()
        {
            if (m_edit_depth > 0 && --m_edit_depth == 0)
                Changed?.Invoke(this, ChangeArgs());
        }

        public event EventHandler<TakeoffSelectionChangeEventArgs> Changed;
    }

    public partial class TakeoffSelectionChangeEventArgs : EventArgs
    {
    }
}
