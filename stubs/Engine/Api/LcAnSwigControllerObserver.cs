// Engine stand-in: the director side of the animation controller observer
// (Autodesk.Pelvotor.Api.Interop.LcAnSwigControllerObserver, partial). The Animator derives its player
// from it and adds it to a controller; the engine calls these virtuals when the controller's position or
// play status changes. An observer made on the managed side gets a native block of its own.
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcAnSwigControllerObserver
    {
        public unsafe LcAnSwigControllerObserver()
            : base(new PelvoTor.clr.NWInit(NativeObjects.New<global::LcAnSwigControllerObserver>(), PelvoTor.clr.NWInit.EPtrType.eOWN, null))
        {
        }

        public virtual void OnUpdatePosition() { }

        public virtual void OnUpdateStatus() { }
    }
}
