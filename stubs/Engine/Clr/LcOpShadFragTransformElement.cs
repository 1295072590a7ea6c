// Engine stand-in: the shadow fragment transform element's snapshot of fragment transforms and its element
// class (PelvoTor.clr.LcOpShadFragTransformElement, partial). No geometry is loaded here: the paths name
// no fragments, so a snapshot holds nothing and applying it changes nothing.
namespace PelvoTor.clr
{
    public partial class LcOpShadFragTransformElement
    {
        public static void CaptureSnapshot(LcOpState state, LcOaPathLinkVector paths, LcOpShadFragTransformSnapshot snapshot, bool recursive)
        {
        }

        public static void ApplySnapshot(LcOpState state, LcOaPathLinkVector paths, LcOpShadFragTransformSnapshot snapshot, bool recursive,
            Autodesk.Pelvotor.Api.Transform3D transform = null)
        {
        }

        private static unsafe global::LcOpElementClass* s_class;

        public static unsafe LcOpElementClass GetClass()
        {
            if (s_class == null)
                s_class = NativeObjects.New<global::LcOpElementClass>();
            return new LcOpElementClass(new NWInit(s_class, NWInit.EPtrType.eDOES_NOT_OWN, null));
        }
    }
}
