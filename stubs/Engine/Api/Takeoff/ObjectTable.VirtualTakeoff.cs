// Host API stand-in: ObjectTable.InsertVirtualTakeoff, a takeoff object of an item that stands for no model
// item (a 2D markup's object): a new row under the item, on the document's active sheet (its row in the sheet
// id table, added when the sheet has none), with the given variables; its row id.
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class ObjectTable
    {
        public long InsertVirtualTakeoff(long itemId, TakeoffVariableCollection variables)
        {
            long objectId = InsertObjectRow(itemId, System.DBNull.Value);
            UpdateVariables(objectId, variables);
            return objectId;
        }

        /// <summary>A new object row under the item, on the active sheet, naming the model item (or none); its row id.</summary>
        private long InsertObjectRow(long itemId, object modelItemId)
        {
            SheetInfo sheet = DocumentTakeoff.Document.ActiveSheet;
            object sheetId = System.DBNull.Value;
            if (sheet != null)
            {
                long rowId = DocumentTakeoff.SheetIds.GetRowId(sheet.Guid);
                sheetId = rowId != -1 ? rowId : DocumentTakeoff.SheetIds.AddSheetId(sheet.Guid, sheet.DisplayName);
            }
            using (var cmd = DocumentTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "INSERT INTO " + DbTableName + " (" + Parent.Name + ", " + SheetId.Name + ", " + ModelItemId.Name + ") VALUES (@parent, @sheet, @item)";
                LcTkTableUtility.Add(cmd, "@parent", itemId);
                LcTkTableUtility.Add(cmd, "@sheet", sheetId);
                LcTkTableUtility.Add(cmd, "@item", modelItemId);
                cmd.ExecuteNonQuery();
                cmd.CommandText = "SELECT last_insert_rowid()";
                cmd.Parameters.Clear();
                return System.Convert.ToInt64(cmd.ExecuteScalar());
            }
        }
    }
}
