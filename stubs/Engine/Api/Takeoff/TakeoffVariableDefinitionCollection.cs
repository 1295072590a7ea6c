// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinitionCollection, a takeoff table's
// variables, found by name.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class TakeoffVariableDefinitionCollection : ReadOnlyCollection<TakeoffVariableDefinition>
    {
        internal TakeoffVariableDefinitionCollection(IList<TakeoffVariableDefinition> list)
            : base(list)
        {
        }

        /// <summary>The variable of that name, or null.</summary>
        public TakeoffVariableDefinition FindVariableDefByName(string name)
        {
            return this.FirstOrDefault(v => v.Name == name);
        }
    }
}
