/*
 * Compares a takeoff object's variables with those rebuilt from its model item. It keeps a
 * TakeoffVariableCompare for each input variable, keyed by definition name, and an overall
 * ModelRefreshStatus. The status is Deleted when the model collection is null, and gains Changed
 * when any input differs.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.TakeoffPlugin.ModelRefresh
{
    public class TakeoffVariableCollectionCompare
    {
        /// <summary>
        /// Holds input variables only; it stays empty when the status is Deleted.
        /// </summary>
        private Dictionary<string , TakeoffVariableCompare> m_variable_compare_list = new Dictionary<string, TakeoffVariableCompare>();

        /// <summary>
        /// Pairs variables by position i, so the model collection must list the variables in the
        /// same order and hold at least as many items. A repeated definition name makes Add throw.
        /// </summary>
        public TakeoffVariableCollectionCompare(TakeoffVariableCollection takeoffObjectVariableCollection, TakeoffVariableCollection modelObjectVariableCollection)
        {
            Status = ModelRefreshStatus.Same;
            if (modelObjectVariableCollection == null)
            {
                // If the element has been removed, model object variable collection is null.
                Status = ModelRefreshStatus.Deleted;
                return;
            }

            var count = takeoffObjectVariableCollection.Count;
            for (var i = 0; i < count; i ++)
            {
                var takeoffObjectVariable = takeoffObjectVariableCollection.GetItem(i);
                if(takeoffObjectVariable.Definition.Purpose == Purpose.Input)
                {
                    var modelObjectVariable = modelObjectVariableCollection.GetItem(i);
                    var variableCompare = new TakeoffVariableCompare(takeoffObjectVariable, modelObjectVariable);
                    if(variableCompare.PropertyStatus != ModelRefreshPropertyStatus.Same)
                    {
                        // Combined with OR, so Changed is added once any input differs and stays
                        // set.
                        Status |= ModelRefreshStatus.Changed;
                    }
                    m_variable_compare_list.Add(takeoffObjectVariable.Definition.Name, variableCompare);
                }
            }        
        }

        public ModelRefreshStatus Status { get; private set; }
        /// <summary>
        /// Returns null when no input variable of that name was compared.
        /// </summary>
        public TakeoffVariableCompare GetVariableCompare(string variableName)
        {
            if (m_variable_compare_list != null && m_variable_compare_list.ContainsKey(variableName))
            {
                return m_variable_compare_list[variableName];
            }
            return null;
        }
    }
}
