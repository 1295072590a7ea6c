// Engine stand-in: a kernel's saved views element and the folder of saved views it holds
// (PelvoTor.clr.LcOpSavedViewsElement, partial).
namespace PelvoTor.clr
{
    public partial class LcOpSavedViewsElement
    {
        private sealed class ElementSide
        {
            public Autodesk.Pelvotor.Api.FolderItem Root;
        }

        public static unsafe LcOpSavedViewsElement Get(LcOpState state)
        {
            KernelSide kernel = KernelSide.Of(state);
            SideState<ElementSide>.Of(kernel.SavedViewsElement).Root = kernel.SavedViews;
            return new LcOpSavedViewsElement(new NWInit(kernel.SavedViewsElement, NWInit.EPtrType.eDOES_NOT_OWN, null));
        }

        public unsafe Autodesk.Pelvotor.Api.FolderItem Get()
        {
            return SideState<ElementSide>.Of(Handle.ToPointer()).Root;
        }
    }
}
