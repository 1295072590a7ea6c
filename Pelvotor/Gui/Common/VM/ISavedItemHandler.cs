using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    /// <summary>
    /// Access to one document tree of saved items (e.g. viewpoints or selection sets) for
    /// SavedItemUID and the SavedItemVM/SavedItemTreeVM family: its root, finding items again by
    /// guid or reference, and editing names.
    /// </summary>
    public interface ISavedItemHandler
    {
        GroupItem RootItem { get; }

        SavedItemReference CreateReference(SavedItem item);

        SavedItem ResolveGuid(Guid guid);

        SavedItem ResolveReference(SavedItemReference reference);

        void EditDisplayName(SavedItem item, string displayName);

        /// <summary>The child index at each level from the root down to the item.</summary>
        IList<int> CreateIndexPath(SavedItem item);
    }
}
