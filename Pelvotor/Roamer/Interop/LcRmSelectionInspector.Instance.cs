using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class LcRmSelectionInspector
    {
        /// <summary>
        /// Makes the inspector of the given kernel; GetInstance returns it until TerminateForState.
        /// </summary>
        public static unsafe void InitialiseForState(PelvoTor.clr.LcOpKernelEx state)
        {
            NativeMethods.LcRmSelectionInspector_InitialiseForState((global::LcOpKernelEx*)NativeHandleImpl.GetHandle(state));
            GC.KeepAlive(state);
        }

        /// <summary>
        /// Ends the kernel's inspector; a null state ends every kernel's.
        /// </summary>
        public static unsafe void TerminateForState(PelvoTor.clr.LcOpKernelEx state)
        {
            NativeMethods.LcRmSelectionInspector_TerminateForState((global::LcOpKernelEx*)NativeHandleImpl.GetHandle(state));
            GC.KeepAlive(state);
        }

        /// <summary>
        /// The kernel's inspector, or null when none was made for it.
        /// </summary>
        public static unsafe LcRmSelectionInspector GetInstance(PelvoTor.clr.LcOpKernelEx state)
        {
            global::LcRmSelectionInspector* inspector = NativeMethods.LcRmSelectionInspector_GetInstance((global::LcOpKernelEx*)NativeHandleImpl.GetHandle(state));
            GC.KeepAlive(state);
            return InternalCreator((IntPtr)inspector, NativeHandleOwnership.NotOwned, null);
        }
    }
}
