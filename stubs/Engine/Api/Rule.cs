// Host API stand-in: Autodesk.Pelvotor.Api.Rule, a rule of a rule set (e.g. clash rules).
namespace Autodesk.Pelvotor.Api
{
    public class Rule
    {
        public string DisplayName { get; set; }
        public bool IsEnabled { get; set; }
        /// <summary>Whether the plug-in that implements the rule is loaded.</summary>
        public bool IsImplemented { get; set; }
    }
}
