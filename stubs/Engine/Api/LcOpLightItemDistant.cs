// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpLightItemDistant, a distant light, the one kind
// whose direction is set.
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpLightItemDistant : LcOpLightItem
    {
        protected LcOpLightItemDistant(ref NativeHandleInit init) : base(ref init) { }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new LcOpLightItemDistant(ref reserved);
        }

        public void SetDirection(Vector3D direction)
        {
            Light.Direction = new[] { direction.X, direction.Y, direction.Z };
        }
    }
}
