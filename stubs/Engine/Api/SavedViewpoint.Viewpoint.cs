// Host API stand-in: the viewpoint a saved viewpoint holds (Autodesk.Pelvotor.Api.SavedViewpoint, partial).
namespace Autodesk.Pelvotor.Api
{
    public partial class SavedViewpoint
    {
        private sealed class ViewpointSide
        {
            public readonly Viewpoint Viewpoint = new Viewpoint();
        }

        public SavedViewpoint(Viewpoint viewpoint)
            : this()
        {
            Viewpoint.CopyFrom(viewpoint);
        }

        public unsafe Viewpoint Viewpoint { get { return SideState<ViewpointSide>.Of(m_handle.ToPointer()).Viewpoint; } }
    }
}
