// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableCollection, the variables of one takeoff
// row, in the order of their table's definitions.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class TakeoffVariableCollection : IEnumerable<TakeoffVariable>
    {
        private readonly List<TakeoffVariable> m_variables = new List<TakeoffVariable>();

        public TakeoffVariableCollection()
        {
        }

        public TakeoffVariableCollection(IEnumerable<TakeoffVariableDefinition> definitions)
        {
            foreach (var definition in definitions)
                m_variables.Add(new TakeoffVariable(definition));
        }

        public int Count { get { return m_variables.Count; } }

        public TakeoffVariable GetItem(int index)
        {
            return m_variables[index];
        }

        public void Add(TakeoffVariable variable)
        {
            m_variables.Add(variable);
        }

        /// <summary>The index of the variable of that name (or of its model value's name, "Model" + name, as the
        /// 2D takeoff names the quantities it measures), or -1.</summary>
        public int Find(string name)
        {
            return m_variables.FindIndex(v => v.Name == name || v.Definition.OriginalValueDbColumnName == name);
        }

        public TakeoffVariableDefinition FindVariableDefByName(string name)
        {
            int index = Find(name);
            return index < 0 ? null : m_variables[index].Definition;
        }

        public IEnumerator<TakeoffVariable> GetEnumerator()
        {
            return m_variables.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
