// Engine stand-in: the clash display settings (Api.Interop LcClClashDisplaySettings): holds what
// callers set.
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcClClashDisplaySettings
    {
        public bool AnimateTransitions { get; set; }
        public bool AutoLoad { get; set; }
        public bool AutoReveal { get; set; }
        public bool AutoSave { get; set; }
        public bool AutoSimulate { get; set; }
        public bool CustomHighlightColors { get; set; }
        public bool DimOther { get; set; }
        public bool HideOther { get; set; }
        public bool HighlightAll { get; set; }
        public bool LockPivot { get; set; }
        public bool Object1Highlight { get; set; }
        public bool Object2Highlight { get; set; }
        public bool TransparentDimming { get; set; }
        public SelectionFilteringMode SelectionFiltering { get; set; }
        public ViewContextMode ViewContextMode { get; set; }
    }
}
