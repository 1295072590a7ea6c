// Engine stand-in: PelvoTor.OdViewDll.Bridge.ApplyRules, the viewer application applying the TimeLiner's
// rules (attaching model items to tasks by rule; the rule plug-ins are in NativeModule.rules.cs).
namespace PelvoTor.OdViewDll
{
    public static partial class Bridge
    {
        public static void ApplyRules(Autodesk.Pelvotor.Api.RuleCollection rules, int mode)
        {
            NativeModule.ApplyTimelinerRules(rules, mode);
        }
    }
}
