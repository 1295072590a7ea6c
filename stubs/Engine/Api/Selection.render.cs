// Engine stand-in: Autodesk.Pelvotor.Api.Selection: Changed, which the engine raises when the
// document's current selection changes (RaiseChanged; the GUI that changes it calls it).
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
