// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkMapRuleDic, a set of takeoff map rules: each maps a takeoff
// variable (by name) to a model property (a search condition), with the rule's row id (-1 when new).
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTkMapRuleDic
    {
        private readonly List<KeyValuePair<string, SearchCondition>> m_rules = new List<KeyValuePair<string, SearchCondition>>();
        private readonly List<long> m_ids = new List<long>();

        public int NumItem
        {
            get { return m_rules.Count; }
        }

        public void AddItem(string variableName, SearchCondition condition, long id)
        {
            m_rules.Add(new KeyValuePair<string, SearchCondition>(variableName, condition));
            m_ids.Add(id);
        }

        public SearchCondition GetItem(int index)
        {
            return m_rules[index].Value;
        }

        public string GetVariableName(int index)
        {
            return m_rules[index].Key;
        }

        public long GetId(int index)
        {
            return m_ids[index];
        }
    }
}
