// Host API stand-in: ObjectTable.InsertModelItemTakeoff, a takeoff object of an item that stands for a model
// item: a new row under the item, naming the model item, with the given variables (the model's quantities
// among them); its row id. The last argument (the caller passes false) is not read by the stand-in.
using System;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class ObjectTable
    {
        public long InsertModelItemTakeoff(long itemId, Guid modelItemId, TakeoffVariableCollection variables, bool option)
        {
            long rowId;
            using (var cmd = DocumentTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "INSERT INTO " + DbTableName + " (" + Parent.Name + ", " + ModelItemId.Name + ") VALUES (@parent, @model_item)";
                var p = cmd.CreateParameter();
                p.ParameterName = "@parent";
                p.Value = itemId;
                cmd.Parameters.Add(p);
                p = cmd.CreateParameter();
                p.ParameterName = "@model_item";
                p.Value = modelItemId;
                cmd.Parameters.Add(p);
                cmd.ExecuteNonQuery();
                cmd.CommandText = "SELECT last_insert_rowid()";
                cmd.Parameters.Clear();
                rowId = System.Convert.ToInt64(cmd.ExecuteScalar());
            }
            UpdateVariables(rowId, variables);
            return rowId;
        }
    }
}
