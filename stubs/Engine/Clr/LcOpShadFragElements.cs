// Engine stand-in: the temporary (edit-time) colour, transparency and transform overrides the Animator's
// edit bars put on the selected fragments (PelvoTor.clr.LcOpShadFragMaterialElement and
// LcOpShadFragTransformElement, partial). No geometry is loaded here and the paths name no fragments: the
// state keeps the last colour and transform put on its edited items (until reset), which every fragment
// reports and a key frame captures; transparency changes nothing.
namespace PelvoTor.clr
{
    public partial class LcOpShadFragMaterialElement
    {
        public static unsafe void OverrideTempColor(LcOpState state, LcOaPathLinkVector paths, Autodesk.Pelvotor.Api.Color color)
        {
            EngineBag.Set(state.Handle.ToPointer(), "temp_color", new Autodesk.Pelvotor.Api.Color(color.R, color.G, color.B));
        }

        public static unsafe bool GetTempOverrideColor(LcOpState state, Autodesk.Pelvotor.Api.ModelGeometry fragment, Autodesk.Pelvotor.Api.Color color)
        {
            var kept = EngineBag.Get<Autodesk.Pelvotor.Api.Color>(state.Handle.ToPointer(), "temp_color");
            if (kept == null)
                return false;
            color.Values.R = kept.R; color.Values.G = kept.G; color.Values.B = kept.B;
            return true;
        }

        public static unsafe void ResetTempColor(LcOpState state, LcOaPathLinkVector paths) { EngineBag.Clear(state.Handle.ToPointer(), "temp_color"); }
        public static void OverrideTempTransparency(LcOpState state, LcOaPathLinkVector paths, double transparency) { }
        public static bool GetTempOverrideTransparency(LcOpState state, Autodesk.Pelvotor.Api.ModelGeometry fragment, ref double transparency) { return false; }
        public static void ResetTempTransparency(LcOpState state, LcOaPathLinkVector paths) { }
    }

    public partial class LcOpShadFragTransformElement
    {
        public static unsafe void ApplyTempOverride(LcOpState state, LcOaPathLinkVector paths, Autodesk.Pelvotor.Api.Transform3D transform)
        {
            EngineBag.Set(state.Handle.ToPointer(), "temp_transform", new Autodesk.Pelvotor.Api.Transform3D(transform));
        }

        public static unsafe bool GetTempOverride(LcOpState state, Autodesk.Pelvotor.Api.ModelGeometry fragment, Autodesk.Pelvotor.Api.Transform3D transform)
        {
            var kept = EngineBag.Get<Autodesk.Pelvotor.Api.Transform3D>(state.Handle.ToPointer(), "temp_transform");
            if (kept == null)
                return false;
            transform.Matrix.L = (double[])kept.Matrix.L.Clone();
            transform.Matrix.T = (double[])kept.Matrix.T.Clone();
            return true;
        }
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
