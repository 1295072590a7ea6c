// Host API stand-in: ObjectTable.InsertVirtualTakeoff, a takeoff object of an item that stands for no model
// item (a 2D markup's object): a new row under the item, on the document's active sheet (its row in the sheet
// id table, added when the sheet has none), with the given variables; its row id.
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class ObjectTable
    {
        public long InsertVirtualTakeoff(long itemId, TakeoffVariableCollection variables)
        {
            SheetInfo sheet = DocumentTakeoff.Document.ActiveSheet;
            object sheetId = System.DBNull.Value;
            if (sheet != null)
            {
                long rowId = DocumentTakeoff.SheetIds.GetRowId(sheet.Guid);
                sheetId = rowId != -1 ? rowId : DocumentTakeoff.SheetIds.AddSheetId(sheet.Guid, sheet.DisplayName);
            }
            long objectId = InsertObjectRow(itemId, SheetId.Name, sheetId);
            UpdateVariables(objectId, variables);
            return objectId;
        }

        /// <summary>A new object row under the item, with one more column's value; its row id.</summary>
        private long InsertObjectRow(long itemId, string column, object value)
        {
            using (var cmd = DocumentTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "INSERT INTO " + DbTableName + " (" + Parent.Name + ", " + column + ") VALUES (@parent, @value)";
                var p = cmd.CreateParameter();
                p.ParameterName = "@parent";
                p.Value = itemId;
                cmd.Parameters.Add(p);
                p = cmd.CreateParameter();
                p.ParameterName = "@value";
                p.Value = value;
                cmd.Parameters.Add(p);
                cmd.ExecuteNonQuery();
                cmd.CommandText = "SELECT last_insert_rowid()";
                cmd.Parameters.Clear();
                return System.Convert.ToInt64(cmd.ExecuteScalar());
            }
        }
    }
}
