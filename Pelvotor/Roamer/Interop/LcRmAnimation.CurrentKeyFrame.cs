using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class LcRmAnimation
    {
        /// <summary>
        /// Makes the given key frame of the animation the current one in the kernel.
        /// </summary>
        public static unsafe void SetCurrentKeyFrame(PelvoTor.clr.LcOpKernelEx state, SavedViewpointAnimation anim, SavedViewpoint frame_view, int frame_idx)
        {
            // Each wrapper is passed as its raw native pointer.
            NativeMethods.LcRmAnimation_SetCurrentKeyFrame(
                (global::LcOpKernelEx*)NativeHandleImpl.GetHandle(state),
                (global::LcOpSavedItem*)NativeHandleImpl.GetHandle(anim),
                (global::LcOpSavedItem*)NativeHandleImpl.GetHandle(frame_view),
                frame_idx);
            // KeepAlive holds the wrappers reachable until the native call has returned, so
            // finalizers cannot free the objects behind the pointers during the call.
            GC.KeepAlive(state);
            GC.KeepAlive(anim);
            GC.KeepAlive(frame_view);
        }
    }
}
