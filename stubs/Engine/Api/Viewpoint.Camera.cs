// Host API stand-in: the camera of Autodesk.Pelvotor.Api.Viewpoint as the civil alignment panel places it:
// its position, the direction it looks in and its up direction (world up is Z).
namespace Autodesk.Pelvotor.Api
{
    public partial class Viewpoint
    {
        private unsafe CameraSide Camera
        {
            get { return CameraSide.Of(ViewPointSide.Of(Contents.View).Camera); }
        }

        public Point3D Position
        {
            get { return Camera.Position; }
            set { Camera.Position = value; }
        }

        public UnitVector3D WorldUpVector { get { return Kept.WorldUpVector ?? UnitVector3D.UnitZ; } set { Kept.WorldUpVector = value; } }

        public void PointAt(Point3D target)
        {
            Vector3D toward = target - Position;
            if (toward.Length > 0)
                AlignDirection(toward.Normalize());
        }

        public void AlignDirection(UnitVector3D direction)
        {
            Camera.ViewDir = direction;
        }

        public void AlignUp(UnitVector3D up)
        {
            Camera.Up = up;
        }
    }
}
