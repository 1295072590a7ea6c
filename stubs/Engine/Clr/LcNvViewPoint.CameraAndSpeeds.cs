// Engine stand-in: the view point's camera and speeds (PelvoTor.clr.LcNvViewPoint, partial); the speeds
// a caller sets are read back.
namespace PelvoTor.clr
{
    public partial class LcNvViewPoint
    {
        public unsafe LcNvCamera GetCamera()
        {
            return new LcNvCamera(new NWInit(ViewPointSide.Of(Handle.ToPointer()).Camera, NWInit.EPtrType.eDOES_NOT_OWN, null));
        }

        public unsafe double GetLinearSpeed() { return ViewPointSide.Of(Handle.ToPointer()).LinearSpeed; }

        public unsafe void SetLinearSpeed(double speed) { ViewPointSide.Of(Handle.ToPointer()).LinearSpeed = speed; }

        public unsafe double GetAngularSpeed() { return ViewPointSide.Of(Handle.ToPointer()).AngularSpeed; }

        public unsafe void SetAngularSpeed(double speed) { ViewPointSide.Of(Handle.ToPointer()).AngularSpeed = speed; }
    }
}
