// Host API stand-in: ObjectTable.InsertModelItemTakeoff, a takeoff object of an item that stands for a model
// item: a new row under the item, on the active sheet as the 2D takeoff's, naming the model item, with the given variables (the model's quantities
// among them); its row id. The last argument (the caller passes false) is not read by the stand-in.
using System;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class ObjectTable
    {
        public long InsertModelItemTakeoff(long itemId, Guid modelItemId, TakeoffVariableCollection variables, bool option)
        {
            long rowId = InsertObjectRow(itemId, modelItemId);
            UpdateVariables(rowId, variables);
            return rowId;
        }
    }
}
