// Engine stand-in: host API RuleCollection members the clash tests use: a copy, comparison by value
// (same rules by name and enabled state, in order) and merging in rules not yet held (by name).
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class RuleCollection
    {
        public RuleCollection CreateCopy()
        {
            var copy = new RuleCollection();
            foreach (var rule in this) copy.Add(rule.CreateCopy());
            return copy;
        }

        public bool ValueEquals(RuleCollection other)
        {
            return other != null && Count == other.Count
                && this.Zip(other, (a, b) => a.DisplayName == b.DisplayName && a.IsEnabled == b.IsEnabled).All(x => x);
        }

        public void MergeInContents(RuleCollection other)
        {
            foreach (var rule in other)
                if (!this.Any(r => r.DisplayName == rule.DisplayName))
                    Add(rule.CreateCopy());
        }
    }
}
