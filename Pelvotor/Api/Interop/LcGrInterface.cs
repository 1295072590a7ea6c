/*
 * Wraps a native LcGrInterface pointer in a managed NativeHandle, exposing server settings, change
 * and error processing, save checks and a thread query. Wrappers are built only through
 * InternalCreator, which turns a raw pointer into an instance through InternalFactory. Instance
 * builds a fresh non-owning wrapper around the pointer the native side returns each time it is
 * read. Instance members follow one pattern: RuntimeChecks on this, GetNativePtr, convert any
 * wrapper arguments to native pointers, call the native function, then GC.KeepAlive the managed
 * objects. Native enum results are cast straight to the managed enum types.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    using LcOpKernel = PelvoTor.clr.LcOpKernel;  // no newer copy: the PelvoTor.clr wrapper is the one
    public partial class LcGrInterface : NativeHandle
    {
        /// <summary>
        /// SuppressMessageAttribute is conditional on the CODE_ANALYSIS symbol, so these attributes
        /// stay in metadata only because that symbol is defined at the top of the file. The
        /// constructor is protected, so outside code gets instances through InternalFactory or
        /// InternalCreator.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcGrInterface(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcGrInterface _this = new LcGrInterface(ref reserved);
            // Ownership is settled through NativeHandleImpl before the wrapper is handed out, so
            // callers never see a wrapper that skipped this step.
            NativeHandleImpl.GetOwnership(_this);
            return _this;
        }

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The wrapper never reports itself read-only, whatever the native object's state.
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcGrInterface InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcGrInterface* ptr = (global::LcGrInterface*)(void*)handleIn;
            // A null native pointer yields a null reference rather than a wrapper around an
            // invalid handle.
            if (ptr == null)
            {
                return null;
            }

            NativeHandleInit reserved = new NativeHandleInit(ptr, ownership, parent);
            return (LcGrInterface)InternalFactory(ref reserved);
        }

        internal unsafe global::LcGrInterface* GetNativePtr()
        {
            global::LcGrInterface* ptr = (global::LcGrInterface*)(void*)NativeHandleImpl.GetHandle(this);
            // Keeps the wrapper reachable until its handle has been read, so the garbage collector
            // cannot collect it partway through.
            GC.KeepAlive(this);
            return ptr;
        }

        public static void Initialise()
        {
            global::Module1.ug();
            return;
        }

        public static void Terminate()
        {
            global::Module1.uf();
            return;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            return global::Module1.ue();
        }

        private static unsafe LcGrInterface GetInstance()
        {
            // NotOwned with no parent means this wrapper does not take ownership of the native
            // object. Every read builds a new wrapper, so two reads give distinct objects over the
            // same pointer, or null if the native side returns none.
            return InternalCreator((IntPtr)(void*)global::Module1.sd(), NativeHandleOwnership.NotOwned, null);
        }

        public static LcGrInterface Instance
        {
            get
            {
                return GetInstance();
            }
            set
            {
                SetInstance(value);
            }
        }

        private unsafe LcGrInterfaceServerType GetServerType()
        {
            // Getters and IsUIThread pass true here; the setter and the processing and save
            // methods pass false.
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcGrInterface.ServerType serverType = global::Module1.uc(GetNativePtr());
            GC.KeepAlive(this);
            // The direct enum cast relies on the managed and native enums sharing the same
            // underlying numeric values.
            return (LcGrInterfaceServerType)serverType;
        }

        public LcGrInterfaceServerType ServerType
        {
            get
            {
                return GetServerType();
            }
        }

        private unsafe LcGrInterfaceServerGeo GetServerGeo()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcGrInterface.ServerGeo serverGeo = global::Module1.ub(GetNativePtr());
            GC.KeepAlive(this);
            return (LcGrInterfaceServerGeo)serverGeo;
        }

        private unsafe void SetServerGeo(LcGrInterfaceServerGeo server_location)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // The managed value is cast to the native enum by number with no range check, so any
            // integer stored in the enum reaches the native call unchanged.
            global::Module1.ua(GetNativePtr(), (global::LcGrInterface.ServerGeo)server_location);
            GC.KeepAlive(server_location);
            GC.KeepAlive(this);
        }

        public LcGrInterfaceServerGeo ServerGeo
        {
            get
            {
                return GetServerGeo();
            }
            set
            {
                SetServerGeo(value);
            }
        }

        public unsafe LcGrAggregateDefConversionResult GetLoadedSceneAsAggregate(LcOpKernel kernel, LcGrAggregateDef agg_def)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcGrInterface* ptr = GetNativePtr();
            // Disposal is checked only for non-null arguments; null is allowed and is passed to
            // the native call as a null pointer. This instance is checked and its pointer fetched
            // before the arguments are validated.
            if ((object)kernel != null && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.IsDisposed(kernel))
            {
                throw new ArgumentException("Argument 'kernel' has been Disposed", nameof(kernel));
            }

            if ((object)agg_def != null && agg_def.IsDisposed)
            {
                throw new ArgumentException("Argument 'agg_def' has been Disposed", nameof(agg_def));
            }

            global::LcGrAggregateDef* aggDefPtr;
            global::LcOpKernel* kernelPtr = ((object)kernel == null) ? null : ((global::LcOpKernel*)(void*)NativeHandleImpl.GetHandle(kernel));
            if ((NativeHandle)agg_def == (NativeHandle)null)
            {
                aggDefPtr = null;
            }
            else
            {
                aggDefPtr = (global::LcGrAggregateDef*)(void*)NativeHandleImpl.GetHandle(agg_def);
            }

            // Each argument pointer is computed independently, so either one, or both, may be null
            // in this call.
            global::LcGrAggregateDef.ConversionResult conversionResult = global::Module1.tw(ptr, kernelPtr, aggDefPtr);
            // Both arguments are kept alive until after the native call, since only their raw
            // pointers were passed to it.
            GC.KeepAlive(kernel);
            GC.KeepAlive(agg_def);
            GC.KeepAlive(this);
            return (LcGrAggregateDefConversionResult)conversionResult;
        }

        public unsafe void ProcessChanges()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // The parameterless overload is the same as ProcessChanges(false).
            global::Module1.tv(GetNativePtr(), false);
            GC.KeepAlive(this);
        }

        public unsafe void ProcessChanges([MarshalAs(UnmanagedType.U1)] bool blocking)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::Module1.tv(GetNativePtr(), blocking);
            GC.KeepAlive(blocking);
            GC.KeepAlive(this);
        }

        public unsafe void ProcessErrors()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::Module1.tu(GetNativePtr());
            GC.KeepAlive(this);
        }

        public unsafe void ProcessLogIn(LcOpKernel kernel)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcGrInterface* ptr = GetNativePtr();
            // A disposed kernel throws ArgumentException naming the parameter, while a null kernel
            // is forwarded as a null pointer.
            if ((object)kernel != null && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.IsDisposed(kernel))
            {
                throw new ArgumentException("Argument 'kernel' has been Disposed", nameof(kernel));
            }

            global::LcOpKernel* kernelPtr = ((object)kernel == null) ? null : ((global::LcOpKernel*)(void*)NativeHandleImpl.GetHandle(kernel));
            global::Module1.tt(ptr, kernelPtr);
            GC.KeepAlive(kernel);
            GC.KeepAlive(this);
        }

        public unsafe LcGrInterfaceSavableStatus CanSaveToGlue(LcOpKernel kernel)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcGrInterface* ptr = GetNativePtr();
            if ((object)kernel != null && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.IsDisposed(kernel))
            {
                throw new ArgumentException("Argument 'kernel' has been Disposed", nameof(kernel));
            }

            global::LcOpKernel* kernelPtr = ((object)kernel == null) ? null : ((global::LcOpKernel*)(void*)NativeHandleImpl.GetHandle(kernel));
            // The native savable status is cast directly to LcGrInterfaceSavableStatus, so the two
            // enums must keep matching values.
            global::LcGrInterface.SavableStatus savableStatus = global::Module1.tr(ptr, kernelPtr);
            GC.KeepAlive(kernel);
            GC.KeepAlive(this);
            return (LcGrInterfaceSavableStatus)savableStatus;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ShouldWarnForSave(LcOpKernel kernel)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcGrInterface* ptr = GetNativePtr();
            if ((object)kernel != null && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.IsDisposed(kernel))
            {
                throw new ArgumentException("Argument 'kernel' has been Disposed", nameof(kernel));
            }

            global::LcOpKernel* kernelPtr = ((object)kernel == null) ? null : ((global::LcOpKernel*)(void*)NativeHandleImpl.GetHandle(kernel));
            // The result is marshalled to callers as a one-byte boolean, as declared by the
            // MarshalAs attribute on the method.
            bool shouldWarn = global::Module1.tq(ptr, kernelPtr);
            GC.KeepAlive(kernel);
            GC.KeepAlive(this);
            return shouldWarn;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsUIThread()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            bool isUIThread = global::Module1.tk(GetNativePtr());
            GC.KeepAlive(this);
            return isUIThread;
        }
    }
}
