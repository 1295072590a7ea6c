// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.TakeoffTableSelection, the selected rows (row ids) of one
// takeoff table.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class TakeoffTableSelection : List<long>
    {
        internal TakeoffTableSelection(TakeoffSelection owner)
        {
            Owner = owner;
        }

        internal TakeoffSelection Owner { get; private set; }
    }
}
