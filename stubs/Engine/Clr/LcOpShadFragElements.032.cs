// Engine stand-in: the temporary (edit-time) colour, transparency and transform overrides the Animator's
// edit bars put on the selected fragments (PelvoTor.clr.LcOpShadFragMaterialElement and
// LcOpShadFragTransformElement, partial). No geometry is loaded here: the paths name no fragments, so an
// override changes nothing and a fragment has none to report.
namespace PelvoTor.clr
{
    public partial class LcOpShadFragMaterialElement
    {
        public static void OverrideTempColor(LcOpState state, LcOaPathLinkVector paths, Autodesk.Pelvotor.Api.Color color) { }
        public static bool GetTempOverrideColor(LcOpState state, Autodesk.Pelvotor.Api.ModelGeometry fragment, Autodesk.Pelvotor.Api.Color color) { return false; }
        public static void ResetTempColor(LcOpState state, LcOaPathLinkVector paths) { }
        public static void OverrideTempTransparency(LcOpState state, LcOaPathLinkVector paths, double transparency) { }
        public static bool GetTempOverrideTransparency(LcOpState state, Autodesk.Pelvotor.Api.ModelGeometry fragment, ref double transparency) { return false; }
        public static void ResetTempTransparency(LcOpState state, LcOaPathLinkVector paths) { }
    }

    public partial class LcOpShadFragTransformElement
    {
        public static void ApplyTempOverride(LcOpState state, LcOaPathLinkVector paths, Autodesk.Pelvotor.Api.Transform3D transform) { }
        public static bool GetTempOverride(LcOpState state, Autodesk.Pelvotor.Api.ModelGeometry fragment, Autodesk.Pelvotor.Api.Transform3D transform) { return false; }
        public static bool GetOverride(LcOpState state, Autodesk.Pelvotor.Api.ModelGeometry fragment, Autodesk.Pelvotor.Api.Transform3D transform) { return false; }

        public static void ApplySnapshot(LcOpState state, LcOaPathLinkVector paths, LcOpShadFragTransformSnapshot snapshot, bool recursive,
            object reserved, Autodesk.Pelvotor.Api.Transform3D transform)
        {
        }
    }

    public partial class LcOpAnimationEngine
    {
        // The engine holds no geometry to interpolate a tool transform from: the caller falls back on the bounding box.
        public bool CalcInterpolatedToolTransform(LcOpAnimation anim, Autodesk.Pelvotor.Api.Transform3D transform) { return false; }
    }
}
