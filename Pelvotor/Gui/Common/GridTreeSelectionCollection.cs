/*
 * Keeps a selection list with no duplicates and records, for each batch of edits, which items were
 * added and which were removed. It raises one net GridTreeSelectionChanged event when the
 * outermost batch ends. PerformEdit returns a scope object that raises a shared nesting counter;
 * disposing the scope lowers the counter and calls EndEdit. Each insert, remove and clear runs
 * inside its own scope, so a lone edit reports itself, while edits wrapped in an outer scope are
 * reported together. An item that is added and then removed in the same batch cancels out before
 * the event fires.
 */
namespace Autodesk.Pelvotor.Gui.Common
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class GridTreeSelectionCollection : ObservableCollection<object>
    {
        private readonly HashSet<object> m_itemsAdded = new HashSet<object>();
        private readonly HashSet<object> m_itemsRemoved = new HashSet<object>();       
        /// <summary>
        /// Mirrors the current contents, so InsertItem can reject an item that is already present
        /// without scanning the list.
        /// </summary>
        private readonly HashSet<object> m_contentsHashed = new HashSet<object>();

        public IDisposable PerformEdit()
        {
            return new PerformingEdit(this);
        }

        int editing_counter;

        private void EndEdit()
        {
            if (editing_counter == 0 && this.GridTreeSelectionChanged != null)
            {
                // Intersects the smaller set with the larger to find items that are in both. For
                // example, added {A,B} and removed {B} give {B}; B is then dropped from both sets,
                // so only A is reported, as added.
                var set_to_exclude = new HashSet<object>(m_itemsAdded.Count < m_itemsRemoved.Count ? m_itemsAdded : m_itemsRemoved);
                set_to_exclude.IntersectWith(m_itemsAdded.Count < m_itemsRemoved.Count ? m_itemsRemoved : m_itemsAdded);

                m_itemsAdded.ExceptWith(set_to_exclude);
                m_itemsRemoved.ExceptWith(set_to_exclude);
                // No event is raised when every change cancelled out. The sets are cleared only
                // after the handlers return; the event arguments copied them when they were built.
                if (m_itemsAdded.Any() || m_itemsRemoved.Any())
                {
                    GridTreeSelectionChanged.Invoke(
                        this, 
                        new GridTreeSelectionChangedEventArgs(m_itemsAdded, m_itemsRemoved)
                    );
                    m_itemsAdded.Clear();
                    m_itemsRemoved.Clear();
                }
            }
        }

        public event EventHandler<GridTreeSelectionChangedEventArgs> GridTreeSelectionChanged;

        class PerformingEdit : IDisposable
        {
            private GridTreeSelectionCollection parent;
            public PerformingEdit(GridTreeSelectionCollection parent)
            {
                this.parent = parent;
                parent.editing_counter++;
            }

            public void Dispose()
            {
                if (parent.editing_counter >= 0)
                    parent.editing_counter--;
                parent.EndEdit();
            }
        }

        protected override void ClearItems()
        {
            using (PerformEdit())
            {
                // Prefer empty-list otherwise - ensure all items are removed
                m_itemsRemoved.AddRange(this);
                // Items added earlier in the same batch were never reported, so they leave both
                // sets instead of being reported as removed.
                m_itemsRemoved.ExceptWith(m_itemsAdded);
                m_itemsAdded.Clear();
                m_contentsHashed.Clear();
                base.ClearItems();
            }
        }

        protected override void InsertItem(int index, object item)
        {
            // HashSet.Add returns false for an item already held, so a duplicate insert is
            // ignored: the list does not change and no change is recorded.
            if (m_contentsHashed.Add(item))
            {
                using (PerformEdit())
                {
                    // Re-adding an item that was removed earlier in the batch cancels its pending
                    // removal instead of reporting it as added.
                    if (m_itemsRemoved.Contains(item))
                        m_itemsRemoved.Remove(item);
                    else
                        m_itemsAdded.Add(item);
                    base.InsertItem(index, item);
                }
            }
        }

        protected override void RemoveItem(int index)
        {
            using (PerformEdit())
            {
                var item = this[index];
                // Removing an item that was added in the same batch cancels its pending add
                // instead of reporting it as removed.
                if (m_itemsAdded.Contains(item))
                    m_itemsAdded.Remove(item);
                else
                    m_itemsRemoved.Add(item);
                m_contentsHashed.Remove(item);
                base.RemoveItem(index);
            }
        }

        protected override void SetItem(int index, object item)
        {
            // Replacing an item in place throws, so the tracked sets only ever see inserts,
            // removals and clears.
            throw new NotSupportedException("We do not support ObservableCollection<>.SetItem");
        }        
    }
}
