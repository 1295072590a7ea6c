// Host API stand-in: Autodesk.Pelvotor.Api.Viewpoint (partial): zoom onto a box (the camera moves back
// from the box centre along its view direction, by the box's size) and the focal distance, its camera's.
namespace Autodesk.Pelvotor.Api
{
    public partial class Viewpoint
    {
        public double FocalDistance
        {
            get { return Camera.FocalDistance; }
            set { Camera.FocalDistance = value; }
        }

        public void ZoomBox(BoundingBox3D box)
        {
            if (box.IsEmpty)
                return;
            var size = (box.Max - box.Min).Length;
            Position = box.Center - Camera.ViewDir.ToVector3D() * size;
        }
    }
}
