// Host API stand-in: Changed, raised when Autodesk.Pelvotor.Api.Selection's contents change (partial).
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Selection
    {
        public event EventHandler<EventArgs> Changed;

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
