// Engine stand-in: the native function of the viewer, which PelvoTor.clr.LcOaViewer calls as a member of
// its partial class.
namespace PelvoTor.clr
{
    public partial class LcOaViewer
    {
        private static unsafe sbyte* LcOaViewer_docs_GetNWTypeName(global::LcOaViewer* viewer, sbyte* name)
        {
            return global::Module1.cxb(viewer, name);
        }
    }
}
