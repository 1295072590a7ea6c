// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkConfigManager, for the workbook: the row the engine's
// comments follow (set when a row is selected from a comment), whether the document's database holds the
// 2D markup table, and the project's global map rules.
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkConfigManager
    {
        public LcTkConfigTableEnum CurrentCommentTable { get; private set; }
        public long CurrentCommentRowId { get; private set; } = -1;
        public int CurrentCommentIndex { get; private set; } = -1;

        public void ChangeCurrentCommentEntity(LcTkConfigTableEnum table, long rowId, int index)
        {
            CurrentCommentTable = table;
            CurrentCommentRowId = rowId;
            CurrentCommentIndex = index;
        }

        public bool IsMarkupTableExist()
        {
            var takeoff = DocumentTakeoff.TakeoffInstance(Application.MainDocument);
            if (takeoff == null || takeoff.Database == null || takeoff.Database.Value == null)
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

namespace Autodesk.Pelvotor.Api.Interop
{
    // The project's global map rules (takeoff variable to model property), kept in the document's database
    // (TK_GlobalMapRules): inserted rules keep their row id (new ones get one), and are read back in id order.
    public partial class LcTkConfigManager
    {
        private const string GlobalMapRulesTable = "TK_GlobalMapRules";

        private static Autodesk.Pelvotor.Api.Data.PelvotorConnection MapRulesConnection()
        {
            var takeoff = DocumentTakeoff.TakeoffInstance(Application.MainDocument);
            var connection = takeoff == null || takeoff.Database == null ? null : takeoff.Database.Value;
            if (connection != null)
            {
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "CREATE TABLE IF NOT EXISTS " + GlobalMapRulesTable + " (ID INTEGER PRIMARY KEY, Variable TEXT, "
                        + "CategoryName TEXT, CategoryDisplayName TEXT, PropertyName TEXT, PropertyDisplayName TEXT, Options INTEGER)";
                    cmd.ExecuteNonQuery();
                }
            }
            return connection;
        }

        private static void AddParameter(Autodesk.Pelvotor.Api.Data.PelvotorCommand cmd, string name, object value)
        {
            var p = cmd.CreateParameter();
            p.ParameterName = name;
            p.Value = value ?? System.DBNull.Value;
            cmd.Parameters.Add(p);
        }

        public void GetGlobalMapRules(LcTkMapRuleDic rules)
        {
            var connection = MapRulesConnection();
            if (connection == null)
                return;
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = "SELECT ID, Variable, CategoryName, CategoryDisplayName, PropertyName, PropertyDisplayName, Options FROM "
                    + GlobalMapRulesTable + " ORDER BY ID";
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var condition = new SearchCondition(
                            new NamedConstant(reader[2].ToString(), reader[3].ToString()),
                            new NamedConstant(reader[4].ToString(), reader[5].ToString()),
                            (SearchConditionOptions)System.Convert.ToInt32(reader[6]),
                            SearchConditionComparison.Equal, VariantData.FromNone());
                        rules.AddItem(reader[1].ToString(), condition, System.Convert.ToInt64(reader[0]));
                    }
                }
            }
        }

        public void DeleteGlobalMapRules()
        {
            var connection = MapRulesConnection();
            if (connection == null)
                return;
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = "DELETE FROM " + GlobalMapRulesTable;
                cmd.ExecuteNonQuery();
            }
        }

        public void InsertGlobalMapRules(LcTkMapRuleDic rules)
        {
            var connection = MapRulesConnection();
            if (connection == null)
                return;
            for (int i = 0; i < rules.NumItem; i++)
            {
                SearchCondition condition = rules.GetItem(i);
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "INSERT INTO " + GlobalMapRulesTable + " (ID, Variable, CategoryName, CategoryDisplayName, PropertyName, "
                        + "PropertyDisplayName, Options) VALUES (@id, @variable, @cn, @cd, @pn, @pd, @options)";
                    AddParameter(cmd, "@id", rules.GetId(i) > 0 ? (object)rules.GetId(i) : null);
                    AddParameter(cmd, "@variable", rules.GetVariableName(i));
                    AddParameter(cmd, "@cn", condition.CategoryCombinedName.Name);
                    AddParameter(cmd, "@cd", condition.CategoryCombinedName.DisplayName);
                    AddParameter(cmd, "@pn", condition.PropertyCombinedName.Name);
                    AddParameter(cmd, "@pd", condition.PropertyCombinedName.DisplayName);
                    AddParameter(cmd, "@options", (int)condition.Options);
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
