// Engine stand-in: PelvoTor.clr.LcOaViewer (partial): a redraw request (the stand-in draws nothing,
// it counts the requests) and the viewer's navigator.
namespace PelvoTor.clr
{
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public partial class LcOaViewer
    {
        private LcNvNavigator m_navigator;

        /// <summary>How many redraws were asked for.</summary>
        public int RedrawRequests { get; private set; }

        public void RequestRedraw(LcOaViewerRedrawType type)
        {
            ++RedrawRequests;
        }

        public unsafe LcNvNavigator GetNavigator()
        {
            if (m_navigator == null)
                m_navigator = NativeHandleImpl.WrapOlder<LcNvNavigator>((System.IntPtr)NativeObjects.New<global::LcNvNavigator>());
            return m_navigator;
        }
    }
}
