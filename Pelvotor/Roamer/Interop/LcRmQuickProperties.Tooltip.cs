using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class LcRmQuickProperties
    {
        /// <summary>
        /// Turns the quick properties tooltip of the kernel's view on or off.
        /// </summary>
        public static unsafe void Enable(PelvoTor.clr.LcOpKernelEx state, bool enable)
        {
            // Acts on the native kernel behind state.
            NativeMethods.LcRmQuickProperties_Enable((global::LcOpKernelEx*)NativeHandleImpl.GetHandle(state), enable);
            // KeepAlive holds state reachable until the native call has returned, so its finalizer
            // cannot run mid-call.
            GC.KeepAlive(state);
        }

        public static unsafe bool IsEnabled(PelvoTor.clr.LcOpKernelEx state)
        {
            bool enabled = NativeMethods.LcRmQuickProperties_IsEnabled((global::LcOpKernelEx*)NativeHandleImpl.GetHandle(state));
            GC.KeepAlive(state);
            return enabled;
        }
    }
}
