// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpDiff, the engine's model-compare options, whose
// fresh values the compare tool dialog takes as its defaults; the engine's defaults are not in the
// files: the empty value (nothing selected).
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpDiff
    {
        public bool DiffType { get; set; }
        public bool DiffUniqueIds { get; set; }
        public bool DiffName { get; set; }
        public bool DiffProperties { get; set; }
        public bool DiffPath { get; set; }
        public bool DiffGeometry { get; set; }
        public bool DiffTree { get; set; }
        public bool DiffOverriddenMaterial { get; set; }
        public bool DiffOverriddenTransform { get; set; }
    }
}
