// Engine stand-in: a kernel's saved views element and the folder of saved views it holds
// (PelvoTor.clr.LcOpSavedViewsElement, partial); the element's root is read as every saved items
// element's (LcOpSavedItemsElement.ItemPaths.cs).
namespace PelvoTor.clr
{
    public partial class LcOpSavedViewsElement
    {
        public static unsafe LcOpSavedViewsElement Get(LcOpState state)
        {
            KernelSide kernel = KernelSide.Of(state);
            EngineBag.Set(kernel.SavedViewsElement, "root", kernel.SavedViews.m_handle);
            return new LcOpSavedViewsElement(new NWInit(kernel.SavedViewsElement, NWInit.EPtrType.eDOES_NOT_OWN, null));
        }
    }
}
