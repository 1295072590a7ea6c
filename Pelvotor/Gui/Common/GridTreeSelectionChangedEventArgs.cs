/*
 * Carries the items added to and removed from a selection, copied into read-only lists when the
 * arguments are built, for handlers of a batched selection-changed event.
 */
namespace Autodesk.Pelvotor.Gui.Common
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class GridTreeSelectionChangedEventArgs : EventArgs
    {
        internal GridTreeSelectionChangedEventArgs(IEnumerable<object> added, IEnumerable<object> removed)
        {
            AddedItems = new ReadOnlyCollection<object>(added.ToList());
            RemovedItems = new ReadOnlyCollection<object>(removed.ToList());
        }

        public ReadOnlyCollection<object> AddedItems { get; private set; }

        public ReadOnlyCollection<object> RemovedItems { get; private set; }
    }
}
