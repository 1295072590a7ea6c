// Engine stand-in: zooming the current view onto items (PelvoTor.clr.LcOpKernelEx, partial), as the
// selection inspector's show-item button does. No renderer: the zoom has nothing to draw.
namespace PelvoTor.clr
{
    public partial class LcOpKernelEx
    {
        public void ZoomInCurViewOnSel(Autodesk.Pelvotor.Api.ModelItemCollection items)
        {
        }
    }
}
