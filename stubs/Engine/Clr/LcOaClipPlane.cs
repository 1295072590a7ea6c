// Engine stand-in: the native functions of the clip plane, which PelvoTor.clr.LcOaClipPlane calls as
// members of its partial class. A new plane is disabled, unaligned, at distance 0.
namespace PelvoTor.clr
{
    public partial class LcOaClipPlane
    {
        private static unsafe global::LcOaClipPlane* nwiNew()
        {
            return NativeObjects.New<global::LcOaClipPlane>();
        }

        private static unsafe void LcOaClipPlane_SetPlaneDistance(global::LcOaClipPlane* plane, double dist)
        {
            plane->plane_dist = dist;
        }

        private static unsafe sbyte* LcOaClipPlane_docs_GetNWTypeName(global::LcOaClipPlane* plane, sbyte* name)
        {
            return global::Module1.cxb(plane, name);
        }
    }
}
