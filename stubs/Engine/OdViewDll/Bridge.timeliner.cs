// Engine stand-in: PelvoTor.OdViewDll.Bridge.ApplyRules, the viewer application applying the TimeLiner's
// rules (attaching model items to tasks by rule). Plain: the stand-in document has no model items for a
// rule to match, so no task gets any.
namespace PelvoTor.OdViewDll
{
    public static partial class Bridge
    {
        public static void ApplyRules(Autodesk.Pelvotor.Api.RuleCollection rules, int mode)
        {
        }
    }
}
