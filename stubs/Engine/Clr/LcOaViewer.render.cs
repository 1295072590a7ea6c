// Engine stand-in: PelvoTor.clr.LcOaViewer (partial): a redraw request (the stand-in draws nothing,
// it counts the requests).
namespace PelvoTor.clr
{
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public partial class LcOaViewer
    {
        /// <summary>How many redraws were asked for.</summary>
        public int RedrawRequests { get; private set; }

        public void RequestRedraw(LcOaViewerRedrawType type)
        {
            ++RedrawRequests;
        }
    }
}
