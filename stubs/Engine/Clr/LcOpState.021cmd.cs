// Engine stand-in: the state's accessors that the command handlers call (PelvoTor.clr.LcOpState,
// partial): its partition, its viewer and the clip planes of its current view.
namespace PelvoTor.clr
{
    public partial class LcOpState
    {
        public unsafe LcOaPartition GetPartition()
        {
            return new LcOaPartition(new NWInit(KernelSide.Of(this).Partition, NWInit.EPtrType.eDOES_NOT_OWN, null));
        }

        public unsafe LcOaViewer GetViewer()
        {
            return new LcOaViewer(new NWInit(KernelSide.Of(this).Viewer, NWInit.EPtrType.eDOES_NOT_OWN, null));
        }

        public Autodesk.Pelvotor.Api.ClipPlaneSet GetCurrentClipPlaneSet()
        {
            return KernelSide.Of(this).CurrentView.ClipPlanes;
        }
    }
}
