// Engine stand-in: the clash result highlighter (Api.Interop LcClClashResultHighlighter), one per
// document state; it draws nothing (no renderer) and keeps no result views.
using Autodesk.Pelvotor.Api.Clash;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcClClashResultHighlighter
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, LcClClashResultHighlighter> s_instances =
            new System.Runtime.CompilerServices.ConditionalWeakTable<object, LcClClashResultHighlighter>();

        public static LcClClashResultHighlighter GetInstance(object state)
        {
            return s_instances.GetValue(state ?? typeof(LcClClashResultHighlighter), s => new LcClClashResultHighlighter());
        }

        public LcClClashDisplaySettings DisplaySettings { get; } = new LcClClashDisplaySettings();
        public bool IssueFilteredOut(SavedItem item) { return false; }
        public void ResetCurrentResultSavedViewpoint() { }
        public void OnVICButtonDown() { }
        public void OnVICButtonUp() { }
        public void BeginResultHighlighting(ClashTest test) { }
        public void EndResultHighlighting() { }
        public void SaveCurrentResultView() { }
        public void SaveCurrentResultView(bool force, bool always) { }
        public bool LoadCurrentResultView() { return false; }
        public void DeleteResultView(SavedItem item, bool undoable) { }
        public void DeleteCurrentResultView() { }
        public bool ViewChangedSinceLoaded() { return false; }
    }
}
