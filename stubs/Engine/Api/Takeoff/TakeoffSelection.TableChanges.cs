// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.TakeoffSelection (workbook view models): which tables an edit
// changed (compared with the rows held when the edit began), told to the Changed watchers.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class TakeoffSelection
    {
        private Dictionary<TakeoffTableSelection, long[]> m_before_edit;

        private IEnumerable<KeyValuePair<TakeoffTableType, TakeoffTableSelection>> SelectionTables()
        {
            yield return new KeyValuePair<TakeoffTableType, TakeoffTableSelection>(TakeoffTableType.ItemGroups, ItemGroups);
            yield return new KeyValuePair<TakeoffTableType, TakeoffTableSelection>(TakeoffTableType.Items, Items);
            yield return new KeyValuePair<TakeoffTableType, TakeoffTableSelection>(TakeoffTableType.Steps, Steps);
            yield return new KeyValuePair<TakeoffTableType, TakeoffTableSelection>(TakeoffTableType.StepResources, StepResources);
            yield return new KeyValuePair<TakeoffTableType, TakeoffTableSelection>(TakeoffTableType.ResourceGroups, ResourceGroups);
            yield return new KeyValuePair<TakeoffTableType, TakeoffTableSelection>(TakeoffTableType.Resources, Resources);
            yield return new KeyValuePair<TakeoffTableType, TakeoffTableSelection>(TakeoffTableType.Objects, Objects);
            yield return new KeyValuePair<TakeoffTableType, TakeoffTableSelection>(TakeoffTableType.ObjectSteps, ObjectSteps);
            yield return new KeyValuePair<TakeoffTableType, TakeoffTableSelection>(TakeoffTableType.ObjectResources, ObjectResources);
        }

        internal TakeoffTableType TableTypeOf(TakeoffTableSelection rows)
        {
            foreach (var table in SelectionTables())
                if (ReferenceEquals(table.Value, rows))
                    return table.Key;
            return TakeoffTableType.None;
        }

        private void SnapshotTables()
        {
            m_before_edit = SelectionTables().ToDictionary(t => t.Value, t => t.Value.ToArray());
        }

        private TakeoffSelectionChangeEventArgs ChangeArgs()
        {
            var args = new TakeoffSelectionChangeEventArgs();
            foreach (var table in SelectionTables())
            {
                long[] before;
                if (m_before_edit == null || !m_before_edit.TryGetValue(table.Value, out before) || !before.SequenceEqual(table.Value))
                    args.SelectionChanged |= table.Key;
            }
            m_before_edit = null;
            return args;
        }
    }

    public partial class TakeoffSelectionChangeEventArgs
    {
        public TakeoffTableType SelectionChanged { get; set; }
    }

    public partial class TakeoffTableSelection
    {
        public TakeoffTableType TableType
        {
            get { return Owner == null ? TakeoffTableType.None : Owner.TableTypeOf(this); }
        }
    }
}
