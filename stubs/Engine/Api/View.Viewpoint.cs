// Host API stand-in: the parts of Autodesk.Pelvotor.Api.View the command handlers call: the viewpoint it
// shows (its document's current viewpoint) and redraw requests (nothing is drawn here).
namespace Autodesk.Pelvotor.Api
{
    public partial class View
    {
        internal Document Document { get; set; }

        public Viewpoint CreateViewpointCopy()
        {
            return Document.CurrentViewpoint.CreateCopy();
        }

        public void CopyViewpointFrom(Viewpoint viewpoint, ViewChange change)
        {
            Document.CurrentViewpoint.CopyFrom(viewpoint);
        }

        public void RequestDelayedRedraw(ViewRedrawRequests requests)
        {
        }
    }
}
