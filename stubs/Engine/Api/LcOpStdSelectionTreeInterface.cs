// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpStdSelectionTreeInterface, the standard selection
// tree's icon for a model item. The stand-in document has no tree nodes: every item gets the first icon.
namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcOpStdSelectionTreeInterface
    {
        public static LcOpSelectionTreeInterfaceIcon GetIconForPath(PelvoTor.clr.LcOpState state, ModelItem item)
        {
            return default(LcOpSelectionTreeInterfaceIcon);
        }
    }
}
