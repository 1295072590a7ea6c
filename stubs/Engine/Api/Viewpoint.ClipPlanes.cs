// Host API stand-in: the parts of Autodesk.Pelvotor.Api.Viewpoint the command handlers call: its section
// planes and its engine view point (camera), copied with the viewpoint.
namespace Autodesk.Pelvotor.Api
{
    public partial class Viewpoint
    {
        internal sealed unsafe class ViewpointState
        {
            public ClipPlaneSet ClipPlanes = new ClipPlaneSet();
            public global::LcNvViewPoint* View = NativeObjects.New<global::LcNvViewPoint>();
        }

        private unsafe ViewpointState Contents
        {
            get { return NativeObjects.State<ViewpointState>(m_handle.ToPointer()); }
        }

        /// <summary>The viewpoint's own set: changes to it are changes to the viewpoint.</summary>
        public ClipPlaneSet ClipPlanes
        {
            get { return Contents.ClipPlanes; }
            set { Contents.ClipPlanes.CopyFrom(value); }
        }

        public unsafe PelvoTor.clr.LcNvViewPoint InternalViewpoint
        {
            get { return new PelvoTor.clr.LcNvViewPoint(new PelvoTor.clr.NWInit(Contents.View, PelvoTor.clr.NWInit.EPtrType.eDOES_NOT_OWN, null)); }
        }

        public Viewpoint CreateCopy()
        {
            var copy = new Viewpoint();
            copy.CopyFrom(this);
            return copy;
        }

        public unsafe void CopyFrom(Viewpoint other)
        {
            Contents.ClipPlanes.CopyFrom(other.Contents.ClipPlanes);
            CameraSide from = CameraSide.Of(ViewPointSide.Of(other.Contents.View).Camera);
            CameraSide to = CameraSide.Of(ViewPointSide.Of(Contents.View).Camera);
            to.Position = from.Position;
            to.ViewDir = from.ViewDir;
            to.FocalDistance = from.FocalDistance;
            to.Roll = from.Roll;
            to.Up = from.Up;
            CopyEditedFrom(other);
            CopyKeptFrom(other);
        }
    }
}
