// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkConfigManager, for the workbook: the row the engine's
// comments follow (set when a row is selected from a comment; nothing here reads it back), whether the
// document's database holds the 2D markup table.

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkConfigManager
    {
        public void ChangeCurrentCommentEntity(LcTkConfigTableEnum table, long rowId, int index)
        {
        }

        public bool IsMarkupTableExist()
        {
            var takeoff = DocTakeoff;
            if (takeoff.Database == null || takeoff.Database.Value == null)
                return false;
            using (var cmd = takeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = @name";
                var p = cmd.CreateParameter();
                p.ParameterName = "@name";
                p.Value = LcTkUtility.MarkupTableName;
                cmd.Parameters.Add(p);
                return System.Convert.ToInt64(cmd.ExecuteScalar()) > 0;
            }
        }
    }
}
