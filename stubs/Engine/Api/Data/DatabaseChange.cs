// Host API stand-in: Autodesk.Pelvotor.Api.Data.DatabaseChange, one row a database change wrote: its table,
// row id and what was done to it.
namespace Autodesk.Pelvotor.Api.Data
{
    public class DatabaseChange
    {
        public DatabaseChange(string tableName, long rowId, DatabaseChangeTypes changedType)
        {
            TableName = tableName;
            RowId = rowId;
            ChangedType = changedType;
        }

        public string TableName { get; private set; }
        public long RowId { get; private set; }
        public DatabaseChangeTypes ChangedType { get; private set; }
    }
}
