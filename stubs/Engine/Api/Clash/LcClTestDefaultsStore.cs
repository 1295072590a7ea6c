// Engine stand-in: the store of clash test defaults (Api.Interop LcClTestDefaultsStore): the settings
// of the last edited test, given to new tests, and the default rules, per document state.
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Clash;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcClTestDefaultsStore
    {
        private static ClashTest s_defaults;
        private static readonly List<Rule> s_rules = new List<Rule>();

        public static void RecordDefaults(ClashTest test, object state)
        {
            s_defaults = (ClashTest)test.CreateCopyWithoutChildren();
        }

        public static void ApplyDefaults(ClashTest test, object state)
        {
            if (s_defaults == null)
                return;
            test.TestType = s_defaults.TestType;
            test.Tolerance = s_defaults.Tolerance;
        }

        public static void GetDefaultRules(object state, RuleCollection rules)
        {
            rules.Clear();
            foreach (var rule in s_rules)
                rules.Add(rule);
        }

        public static void UpdateDefaultRules(RuleCollection rules)
        {
            s_rules.Clear();
            s_rules.AddRange(rules);
        }
    }
}
