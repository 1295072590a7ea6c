// Host API stand-in: Autodesk.Pelvotor.Api.Viewpoint (partial): what the takeoff's saved viewpoints copy
// from the current view and read back: rotation, projection, world up vector and render style (the
// last two with whether they were set), copied with the viewpoint.
namespace Autodesk.Pelvotor.Api
{
    public partial class Viewpoint
    {
        private sealed class KeptSide
        {
            public Rotation3D Rotation = new Rotation3D();
            public ViewpointProjection Projection = ViewpointProjection.Perspective;
            public UnitVector3D WorldUpVector;
            public PelvoTor.clr.LcNvViewPoint.RenderStyle? RenderStyle;
        }

        private unsafe KeptSide Kept { get { return SideState<KeptSide>.Of(m_handle.ToPointer()); } }

        // What CopyFrom copies of these.
        private void CopyKeptFrom(Viewpoint other)
        {
            KeptSide from = other.Kept, to = Kept;
            to.Rotation = from.Rotation;
            to.Projection = from.Projection;
            to.WorldUpVector = from.WorldUpVector;
            to.RenderStyle = from.RenderStyle;
        }

        public bool HasWorldUpVector { get { return Kept.WorldUpVector != null; } }

        public bool HasRenderStyle { get { return Kept.RenderStyle.HasValue; } }

        public PelvoTor.clr.LcNvViewPoint.RenderStyle RenderStyle
        {
            get { return Kept.RenderStyle.GetValueOrDefault(); }
            set { Kept.RenderStyle = value; }
        }
    }
}
