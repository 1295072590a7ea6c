// Engine stand-in: the clash test runner (Api.Interop LcClClashTestRunner), one per document state.
// A test can run once both its selections hold items (a self-intersecting side needs only its own).
using Autodesk.Pelvotor.Api.Clash;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcClClashTestRunner
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, LcClClashTestRunner> s_instances =
            new System.Runtime.CompilerServices.ConditionalWeakTable<object, LcClClashTestRunner>();

        public static LcClClashTestRunner GetInstance(object state)
        {
            return s_instances.GetValue(state ?? typeof(LcClClashTestRunner), s => new LcClClashTestRunner());
        }

        public bool CanRunTest(ClashTest test)
        {
            if (test == null)
                return false;
            bool a = !test.SelectionA.Selection.IsClear, b = !test.SelectionB.Selection.IsClear;
            return (a && b) || (a && test.SelectionA.SelfIntersect) || (b && test.SelectionB.SelfIntersect);
        }
    }
}
