// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpKernelViewer, the kernel side of a view's viewer: the
// cursor position in the view (kept by the viewer wrapper it stands for).
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpKernelViewer
    {
        private readonly PelvoTor.clr.LcOwViewer m_viewer;

        internal LcOpKernelViewer(PelvoTor.clr.LcOwViewer viewer)
        {
            m_viewer = viewer;
        }

        public bool GetCursorPos(ref int x, ref int y)
        {
            return m_viewer.GetCursorPos(ref x, ref y);
        }

        public bool SetCursorPos(int x, int y)
        {
            return m_viewer.SetCursorPos(x, y);
        }
    }
}
