// Engine stand-in: host API Rule members the clash tests use: a copy of the rule.
namespace Autodesk.Pelvotor.Api
{
    public partial class Rule
    {
        public Rule CreateCopy()
        {
            var copy = new Rule { DisplayName = DisplayName, IsEnabled = IsEnabled, IsImplemented = IsImplemented };
            CopyParamsTo(copy);
            return copy;
        }
    }
}
