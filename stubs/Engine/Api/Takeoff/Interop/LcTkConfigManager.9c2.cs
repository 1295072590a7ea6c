// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkConfigManager, for the workbook: the row the engine's
// comments follow (set when a row is selected from a comment), and whether the document's database holds the
// 2D markup table.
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
    // The project's global map rules (takeoff variable to model property), kept by the engine's configuration
    // keeper: inserted rules get row ids, and are read back in the order stored.
    public partial class LcTkConfigManager
    {
        private LcTkMapRuleDic m_global_map_rules = new LcTkMapRuleDic();
        private long m_next_map_rule_id = 1;

        public void GetGlobalMapRules(LcTkMapRuleDic rules)
        {
            for (int i = 0; i < m_global_map_rules.NumItem; i++)
                rules.AddItem(m_global_map_rules.GetVariableName(i), m_global_map_rules.GetItem(i), m_global_map_rules.GetId(i));
        }

        public void DeleteGlobalMapRules()
        {
            m_global_map_rules = new LcTkMapRuleDic();
        }

        public void InsertGlobalMapRules(LcTkMapRuleDic rules)
        {
            for (int i = 0; i < rules.NumItem; i++)
            {
                long id = rules.GetId(i) > 0 ? rules.GetId(i) : m_next_map_rule_id;
                m_next_map_rule_id = System.Math.Max(m_next_map_rule_id, id + 1);
                m_global_map_rules.AddItem(rules.GetVariableName(i), rules.GetItem(i), id);
            }
        }
    }
}
