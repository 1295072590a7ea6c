using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Interop.ComApi;
using Autodesk.Pelvotor.Api.CommandsInternal;

namespace Autodesk.Pelvotor.Gui.Internal
{
    /// <summary>
    /// Manages Full-View Measure Tools
    /// </summary>
    public class MeasureTools : Autodesk.Pelvotor.Api.NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected MeasureTools(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(
               ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            MeasureTools native = new MeasureTools(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(native);
            return native;
        }

        public override unsafe bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe MeasureTools InternalCreator(System.IntPtr handleIn,
               Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership,
               Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            MeasureTools native = null;
            // The native type is LcRmMeasureTools even though the managed name differs, so any
            // cast must use that type.
            LcRmMeasureTools* railhandle = (LcRmMeasureTools*)handleIn.ToPointer();
            if (railhandle != null)
            {
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(railhandle, ownership, parent);
                native = (MeasureTools)InternalFactory(ref init);
            }
            return native;
        }

        internal unsafe LcRmMeasureTools* GetNativePtr()
        {
            void* ptr = (void*)(IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            // Keeps the wrapper alive until its handle has been read.
            GC.KeepAlive(this);
            return (LcRmMeasureTools*)ptr;
        }

        /// <summary>
        /// Initialise the singleton instance. A singleton instance can only be initialised once. Note that it is
        /// safe to call this method more than once, i.e. if the singleton instance has already been initialised,
        /// the call has no effect.
        /// </summary>
        public static void Initialise()
        {
            Module1.kw();
        }

        /// <summary>
        /// Terminate the singleton instance. This must only be called when the singleton instance is no longer required.
        /// The singleton instance can thereafter be reinitialised using the Initialise() method if desired.
        /// </summary>
        public static void Terminate()
        {
            Module1.kv();
        }

        /// <summary>
        /// Check always initialised.
        /// </summary>
        /// <returns>"Flag to indicate whether Always Initialised or not"</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            return Module1.ku();
        }
    }
}
