// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkMapRuleDic, a list of map rules as the engine hands them:
// each a row id (-1 for a rule not yet stored), the takeoff variable it fills and the condition naming the model
// category and property.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTkMapRuleDic
    {
        private readonly List<long> m_ids = new List<long>();
        private readonly List<string> m_variable_names = new List<string>();
        private readonly List<SearchCondition> m_conditions = new List<SearchCondition>();

        public int NumItem { get { return m_ids.Count; } }

        public void AddItem(string variableName, SearchCondition condition, long id)
        {
            m_ids.Add(id);
            m_variable_names.Add(variableName);
            m_conditions.Add(condition);
        }

        public long GetId(int index) { return m_ids[index]; }
        public string GetVariableName(int index) { return m_variable_names[index]; }
        public SearchCondition GetItem(int index) { return m_conditions[index]; }
    }
}
