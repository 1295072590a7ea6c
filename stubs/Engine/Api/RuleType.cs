// Engine stand-in: host API RuleType, which tool a rule (and the rule plug-ins offered for it) is for.
namespace Autodesk.Pelvotor.Api
{
    public enum RuleType { Clash, RuleTypeTimeliner }
}
