// Engine stand-in: the navigator's view point, model bounds, default speeds and edit scope
// (PelvoTor.clr.LcNvNavBase, partial). No model is loaded here, so the bounds are empty.
namespace PelvoTor.clr
{
    public partial class LcNvNavBase
    {
        public unsafe LcNvViewPoint GetViewPoint()
        {
            return new LcNvViewPoint(new NWInit(NavigatorSide.Of(Handle.ToPointer()).ViewPoint, NWInit.EPtrType.eDOES_NOT_OWN, null));
        }

        public Autodesk.Pelvotor.Api.BoundingBox3D GetBoundingBox() { return Autodesk.Pelvotor.Api.BoundingBox3D.Empty; }

        public unsafe LcNvViewPoint BeginEditing()
        {
            NavigatorSide.Of(Handle.ToPointer()).Editing++;
            return GetViewPoint();
        }

        public double GetDefaultLinearSpeed() { return 0; }

        public double GetDefaultAngularSpeed() { return 0; }
    }
}
