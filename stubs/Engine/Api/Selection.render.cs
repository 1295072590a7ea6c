// Engine stand-in: Autodesk.Pelvotor.Api.Selection: Changed, raised when the selection's contents
// change through it (cleared, copied from, select all).
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Selection
    {
        public event EventHandler<EventArgs> Changed;

        internal void RaiseChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
