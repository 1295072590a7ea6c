// Engine stand-in: the director side of the saved-view animation player's notify
// (Autodesk.Pelvotor.Api.Interop.LcAnSavedViewPlayerNotify, partial). The Animator derives its watcher
// from it; the engine calls these virtuals when the saved-view player's current animation, position or
// status changes. A notify made on the managed side gets a native block of its own.
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcAnSavedViewPlayerNotify
    {
        public unsafe LcAnSavedViewPlayerNotify()
            : this(new NativeHandleInit((System.IntPtr)NativeObjects.New<global::LcAnSavedViewPlayerNotify>(), NativeHandleOwnership.Owned, null))
        {
        }

        private LcAnSavedViewPlayerNotify(NativeHandleInit init)
            : this(ref init)
        {
        }

        public virtual void DoCurrentAnimChanged() { }

        public virtual void DoUpdateAnimPosition() { }

        public virtual void DoUpdateAnimStatus() { }
    }
}
