// Engine stand-in: the director side of the engine's gizmo target handler (PelvoTor.clr.LcOpSwigTargetHandler,
// partial). The GUI derives its gizmo handlers from it and registers them with a gizmo; the engine calls
// these virtuals while the user drags the gizmo. A handler made on the managed side gets a native block of
// its own.
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public partial class LcOpSwigTargetHandler
    {
        public unsafe LcOpSwigTargetHandler()
            : base(null)
        {
            nwiInit(NativeObjects.New<global::LcOpSwigTargetHandler>(), NWInit.EPtrType.eOWN, null);
        }

        public virtual bool IsTargetValid() { return false; }

        public virtual Transform3D SwigGetInitialTransform() { return new Transform3D(); }

        public virtual bool CanSnapToFragment(LcOaFragment fragment) { return true; }

        public virtual void StartDrag() { }

        public virtual void InDrag(Transform3D transform) { }

        public virtual void EndDrag() { }

        public virtual void CommitTransform(Transform3D transform) { }

        public virtual bool ShouldResetOnTransform() { return false; }
    }
}
