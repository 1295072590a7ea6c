using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class LcRmAnimationObserver
    {
        /// <summary>
        /// Observes the animations of the given kernel; hand it a listener with SetListener.
        /// </summary>
        public unsafe LcRmAnimationObserver(PelvoTor.clr.LcOpKernelEx kernel)
            : this(new NativeHandleInit(NativeMethods.LcRmAnimationObserver_New((global::LcOpKernelEx*)NativeHandleImpl.GetHandle(kernel)), NativeHandleOwnership.Owned, null))
        {
            GC.KeepAlive(kernel);
        }

        private LcRmAnimationObserver(NativeHandleInit init)
            : base(ref init)
        {
        }
    }
}
