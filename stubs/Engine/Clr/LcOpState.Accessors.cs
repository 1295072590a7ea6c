// Engine stand-in: the state's accessors that the command handlers call (PelvoTor.clr.LcOpState,
// partial): its partition, its viewer, the clip planes of its current view; how many files (models)
// are loaded into it and the items selected in it: those of the host document over it.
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

        public int GetFileCount()
        {
            Autodesk.Pelvotor.Api.Document document = Autodesk.Pelvotor.Api.Application.MainDocument;
            return document.State.Handle == Handle ? document.Models.Count : 0;
        }

        public Autodesk.Pelvotor.Api.ModelItemCollection GetSelection()
        {
            Autodesk.Pelvotor.Api.Document document = Autodesk.Pelvotor.Api.Application.MainDocument;
            return document.State.Handle == Handle ? document.CurrentSelection.SelectedItems : new Autodesk.Pelvotor.Api.ModelItemCollection();
        }

        public Autodesk.Pelvotor.Api.ClipPlaneSet GetCurrentClipPlaneSet()
        {
            return KernelSide.Of(this).CurrentView.ClipPlanes;
        }
    }
}
