/*
 * Carries the catalog id of the item whose visibility is to be locked, fixed when the object is
 * constructed.
 */
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class LockItemVisibilityEventArgs:EventArgs
    {
        public LockItemVisibilityEventArgs(Guid catalogId)
        {
            CatalogId = catalogId;
        }

        public Guid CatalogId { get; private set; }
    }
}
