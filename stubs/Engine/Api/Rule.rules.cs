// Engine stand-in: host API Rule members the rule editor reads: whether the rule's parameters are all, or
// some, set (its plug-in's parameters, kept with the native rule; see NativeModule.rules.cs).
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class Rule
    {
        public unsafe bool AllParamsAreSet
        {
            get
            {
                var state = NativeModule.GetRuleState(this);
                int count = NativeModule.GetParamCount(state.Plugin);
                return Enumerable.Range(0, count).All(idx => state.Values.ContainsKey(idx));
            }
        }

        public bool SomeParamsAreSet
        {
            get { return NativeModule.GetRuleState(this).Values.Count != 0; }
        }

        /// <summary>The copy's native rule gets this rule's plug-in and parameter values.</summary>
        private unsafe void CopyParamsTo(Rule copy)
        {
            var from = NativeModule.GetRuleState(this);
            var to = NativeModule.GetRuleState(copy);
            to.Plugin = from.Plugin;
            foreach (var value in from.Values)
                to.Values[value.Key] = value.Value;
        }
    }
}
