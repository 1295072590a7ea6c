// Engine stand-in: the native viewer (LcOaViewer) a viewer wrapper stands for, which the 2D takeoff utility
// functions take (the stand-in's viewers are not kept natively: an empty handle).
namespace PelvoTor.clr
{
    public partial class LcOwViewer
    {
        public static implicit operator global::LcOaViewer(LcOwViewer viewer)
        {
            return default(global::LcOaViewer);
        }
    }
}
