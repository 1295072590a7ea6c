// Host API stand-in: Autodesk.Pelvotor.Api.Viewpoint (partial): what the viewpoint dialogs edit, read back
// and copied with the viewpoint: the camera's height field (the double at byte 72 of the camera block,
// which LcNvCamera.GetHeightField reads), the frustum offsets, the lens squeeze, the navigation speeds
// (the view point's speed parts), and the view point's viewer (collision, gravity, third person).
namespace Autodesk.Pelvotor.Api
{
    public partial class Viewpoint
    {
        private sealed class EditedSide
        {
            public double RightOffsetFactor;
            public double UpOffsetFactor;
            public double HorizontalScale = 1.0;
        }

        private unsafe EditedSide Edited { get { return SideState<EditedSide>.Of(m_handle.ToPointer()); } }

        private unsafe double* HeightFieldPtr
        {
            get { return (double*)((byte*)ViewPointSide.Of(Contents.View).Camera + 72); }
        }

        public unsafe double HeightField
        {
            get { return *HeightFieldPtr; }
            set { *HeightFieldPtr = value; }
        }

        public double RightOffsetFactor
        {
            get { return Edited.RightOffsetFactor; }
            set { Edited.RightOffsetFactor = value; }
        }

        public double UpOffsetFactor
        {
            get { return Edited.UpOffsetFactor; }
            set { Edited.UpOffsetFactor = value; }
        }

        public double HorizontalScale
        {
            get { return Edited.HorizontalScale; }
            set { Edited.HorizontalScale = value; }
        }

        public bool HasFocalDistance { get { return FocalDistance > 0; } }

        public bool HasLinearSpeed { get { return InternalViewpoint.HasPart(PelvoTor.clr.LcNvViewPoint.Parts.eLINEAR_SPEED); } }

        public bool HasAngularSpeed { get { return InternalViewpoint.HasPart(PelvoTor.clr.LcNvViewPoint.Parts.eANGULAR_SPEED); } }

        public double LinearSpeed
        {
            get { return InternalViewpoint.GetLinearSpeed(); }
            set { InternalViewpoint.SetLinearSpeed(value); InternalViewpoint.AddParts(PelvoTor.clr.LcNvViewPoint.Parts.eLINEAR_SPEED); }
        }

        public double AngularSpeed
        {
            get { return InternalViewpoint.GetAngularSpeed(); }
            set { InternalViewpoint.SetAngularSpeed(value); InternalViewpoint.AddParts(PelvoTor.clr.LcNvViewPoint.Parts.eANGULAR_SPEED); }
        }

        // The rest of what CopyFrom copies: the values above and the viewer's settings.
        private void CopyEditedFrom(Viewpoint other)
        {
            HeightField = other.HeightField;
            RightOffsetFactor = other.RightOffsetFactor;
            UpOffsetFactor = other.UpOffsetFactor;
            HorizontalScale = other.HorizontalScale;
            var from = other.InternalViewpoint;
            var to = InternalViewpoint;
            to.SetLinearSpeed(from.GetLinearSpeed());
            to.SetAngularSpeed(from.GetAngularSpeed());
            to.AddParts((PelvoTor.clr.LcNvViewPoint.Parts)from.GetParts());
            to.EditViewer().CopyFrom(from.GetViewer());
        }
    }
}
