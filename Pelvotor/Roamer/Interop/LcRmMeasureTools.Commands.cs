using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    /// <summary>
    /// The measure commands that act on the kernel's current measurement or selection.
    /// </summary>
    public partial class LcRmMeasureTools
    {
        /// <summary>
        /// Shared by every call below to turn the kernel wrapper into its native pointer.
        /// </summary>
        private static unsafe global::LcOpKernelEx* KernelPtr(PelvoTor.clr.LcOpKernelEx state)
        {
            return (global::LcOpKernelEx*)NativeHandleImpl.GetHandle(state);
        }

        /// <summary>
        /// The commands come in pairs: each Can... method asks the kernel whether the matching
        /// command applies to its current state.
        /// </summary>
        public static unsafe void MeasureShortestDistance(PelvoTor.clr.LcOpKernelEx state)
        {
            NativeMethods.LcRmMeasureTools_MeasureShortestDistance(KernelPtr(state));
            // KeepAlive holds state reachable until the native call has returned, so its native
            // kernel cannot be finalized during the call.
            GC.KeepAlive(state);
        }

        public static unsafe bool CanMeasureShortestDistance(PelvoTor.clr.LcOpKernelEx state)
        {
            bool can = NativeMethods.LcRmMeasureTools_CanMeasureShortestDistance(KernelPtr(state));
            GC.KeepAlive(state);
            return can;
        }

        public static unsafe void MeasureToRedline(PelvoTor.clr.LcOpKernelEx state)
        {
            NativeMethods.LcRmMeasureTools_MeasureToRedline(KernelPtr(state));
            GC.KeepAlive(state);
        }

        public static unsafe bool CanMeasureToRedline(PelvoTor.clr.LcOpKernelEx state)
        {
            bool can = NativeMethods.LcRmMeasureTools_CanMeasureToRedline(KernelPtr(state));
            GC.KeepAlive(state);
            return can;
        }

        public static unsafe void Transform(PelvoTor.clr.LcOpKernelEx state)
        {
            NativeMethods.LcRmMeasureTools_Transform(KernelPtr(state));
            GC.KeepAlive(state);
        }

        public static unsafe bool CanDoTransform(PelvoTor.clr.LcOpKernelEx state)
        {
            bool can = NativeMethods.LcRmMeasureTools_CanDoTransform(KernelPtr(state));
            GC.KeepAlive(state);
            return can;
        }
    }
}
