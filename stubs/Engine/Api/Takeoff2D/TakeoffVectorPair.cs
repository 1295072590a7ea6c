// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TakeoffVectorPair, two offsets the engine fills in (the sides
// of the triangle mark drawn at a snap).
namespace Autodesk.Pelvotor.Api.Interop
{
    public class TakeoffVectorPair
    {
        public Vector3D Offset1 { get; set; } = new Vector3D(0, 0, 0);

        public Vector3D Offset2 { get; set; } = new Vector3D(0, 0, 0);
    }
}
