// Host API stand-in: Autodesk.Pelvotor.Api.RuleCollection, the rules of a rule set.
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public partial class RuleCollection : Collection<Rule>
    {
    }
}
