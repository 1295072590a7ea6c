using System.Collections.Generic;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class Rules
  {
    /// <summary>
    /// The rule plug-ins the engine holds for the given tool, each as a template a rule of the
    /// document can be made from.
    /// </summary>
    public static IEnumerable<RuleInfo> GetRulePlugins(Document document, RuleType ruleType)
    {
      var templates = new List<RuleInfo>();
      for (int idx = 0; ; idx++)
      {
        Autodesk.Pelvotor.Api.Interop.LcOpRulePlugin plugin = LcRmRules.GetPlugin(idx);
        if (plugin == null)
          break;
        if (RuleInfo.GetRuleType(plugin) == ruleType)
          templates.Add(new RuleInfo(document.State, plugin));
      }
      return templates;
    }
  }
}
