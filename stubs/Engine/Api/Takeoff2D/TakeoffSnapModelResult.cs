// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TakeoffSnapModelResult, the result of snapping the cursor onto
// the model's 2D geometry: the point, the normal there and what was hit.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class TakeoffSnapModelResult
    {
        public Point3D Point { get; set; }

        public UnitVector3D Normal { get; set; }

        public SnapModelType SnapModelType { get; set; }
    }
}
