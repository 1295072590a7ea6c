/*
 * Carries the catalog id of the item to unlock, set once in the constructor, in the same shape as
 * the lock args.
 */
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class UnlockItemVisibilityEventArgs : EventArgs
    {
        public UnlockItemVisibilityEventArgs(Guid catalogId)
        {
            CatalogId = catalogId;
        }

        public Guid CatalogId { get; private set; }
    }
}
