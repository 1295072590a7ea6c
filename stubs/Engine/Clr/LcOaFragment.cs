// Engine stand-in: a fragment's local bounds and its path (PelvoTor.clr.LcOaFragment, partial). No model
// geometry is loaded here, so the bounds are empty and the path names no item.
namespace PelvoTor.clr
{
    public partial class LcOaFragment
    {
        public Autodesk.Pelvotor.Api.BoundingBox3D GetLocalBox() { return Autodesk.Pelvotor.Api.BoundingBox3D.Empty; }

        public unsafe LcOaPathLink GetFragPath()
        {
            return new LcOaPathLink(new NWInit(NativeObjects.New<global::LcOaPathLink>(), NWInit.EPtrType.eOWN, null));
        }
    }
}
