// Engine stand-in: what the 2D takeoff tools ask of a viewer wrapper: the native viewer it stands for (the
// stand-in keeps none natively: an empty handle), its kernel viewer, and the cursor position in the view,
// which reads back what was set (the stand-in has no window cursor).
namespace PelvoTor.clr
{
    public partial class LcOwViewer
    {
        private int m_cursor_x;
        private int m_cursor_y;

        public static implicit operator global::LcOaViewer(LcOwViewer viewer)
        {
            return default(global::LcOaViewer);
        }

        public static explicit operator Autodesk.Pelvotor.Api.Interop.LcOpKernelViewer(LcOwViewer viewer)
        {
            return viewer == null ? null : new Autodesk.Pelvotor.Api.Interop.LcOpKernelViewer(viewer);
        }

        public bool GetCursorPos(ref int x, ref int y)
        {
            x = m_cursor_x;
            y = m_cursor_y;
            return true;
        }

        public bool SetCursorPos(int x, int y)
        {
            m_cursor_x = x;
            m_cursor_y = y;
            return true;
        }
    }
}
