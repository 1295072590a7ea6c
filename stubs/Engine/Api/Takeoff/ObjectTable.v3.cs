// Host API stand-in: ObjectTable.InsertVirtualTakeoff, a takeoff object of an item that stands for no model
// item (a 2D markup's object): a new row under the item, with the given variables; its row id.
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class ObjectTable
    {
        public long InsertVirtualTakeoff(long itemId, TakeoffVariableCollection variables)
        {
            long rowId;
            using (var cmd = DocumentTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "INSERT INTO " + DbTableName + " (" + Parent.Name + ") VALUES (@parent)";
                var p = cmd.CreateParameter();
                p.ParameterName = "@parent";
                p.Value = itemId;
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
