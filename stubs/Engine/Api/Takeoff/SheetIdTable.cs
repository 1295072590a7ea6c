// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.SheetIdTable, the sheets the takeoff's objects lie on: a
// row per sheet guid (the objects keep the row id), with the sheet's name.
using System;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class SheetIdTable : TakeoffTable
    {
        internal SheetIdTable(DocumentTakeoff takeoff)
            : base(takeoff, "TK_SheetIds", LcTkTableEnum.INVALID)
        {
            SheetId = Column("SheetId", "GUID");
            Name = Column("Name", "TEXT");
        }

        public TakeoffColumnDefinition SheetId { get; private set; }
        public TakeoffColumnDefinition Name { get; private set; }

        /// <summary>The row id of the sheet, or -1 when the table does not hold it.</summary>
        public long GetRowId(Guid sheetGuid)
        {
            object id = Scalar("SELECT rowid FROM " + DbTableName + " WHERE SheetId = @v", sheetGuid);
            return id == null || id is DBNull ? -1 : Convert.ToInt64(id);
        }

        public bool Contains(Guid sheetGuid)
        {
            return GetRowId(sheetGuid) >= 0;
        }

        /// <summary>The guid of the sheet of that row id, or Guid.Empty.</summary>
        public Guid GetSheetId(long rowId)
        {
            object guid = Scalar("SELECT SheetId FROM " + DbTableName + " WHERE rowid = @v", rowId);
            return guid is Guid ? (Guid)guid : Guid.Empty;
        }

        public bool GetSheetName(Guid sheetGuid, out string name)
        {
            object value = Scalar("SELECT Name FROM " + DbTableName + " WHERE SheetId = @v", sheetGuid);
            name = value as string;
            return name != null;
        }

        public long AddSheetId(Guid sheetGuid, string name)
        {
            using (var cmd = DocumentTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "INSERT INTO " + DbTableName + " (SheetId, Name) VALUES (@guid, @name); SELECT last_insert_rowid()";
                var p = cmd.CreateParameter();
                p.ParameterName = "@guid";
                p.Value = sheetGuid;
                cmd.Parameters.Add(p);
                p = cmd.CreateParameter();
                p.ParameterName = "@name";
                p.Value = (object)name ?? DBNull.Value;
                cmd.Parameters.Add(p);
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        private object Scalar(string sql, object value)
        {
            using (var cmd = DocumentTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = sql;
                var p = cmd.CreateParameter();
                p.ParameterName = "@v";
                p.Value = value;
                cmd.Parameters.Add(p);
                return cmd.ExecuteScalar();
            }
        }
    }
}
