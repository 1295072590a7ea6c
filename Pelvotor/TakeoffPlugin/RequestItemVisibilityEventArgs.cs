/*
 * Asks about the item with the given catalog id. A handler answers by setting Handled and
 * LockVisibility, and both stay false when nobody answers.
 */
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class RequestItemVisibilityEventArgs : EventArgs
    {
        public RequestItemVisibilityEventArgs(Guid catalogId)
        {
            CatalogId = catalogId;
            Handled = false;
            LockVisibility = false;
        }

        public Guid CatalogId { get; private set; }

        public Boolean Handled { get; set; }

        public Boolean LockVisibility { get; set; }
    }
}
