// Engine stand-in: Autodesk.Pelvotor.Api.Viewpoint, a camera over a native anonymous view
// (global::LcOpAnonView); what the engine keeps for the view lives with that block.
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class Viewpoint : NativeHandle
    {
        private Viewpoint(NativeHandleInit init)
            : base(ref init)
        {
        }

        public unsafe Viewpoint()
            : this(new NativeHandleInit(NativeObjects.New<global::LcOpAnonView>(), NativeHandleOwnership.Owned, null))
        {
        }
    }
}
