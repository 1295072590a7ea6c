/*
 * Wraps two native animator objects as managed NativeHandle subclasses: an event condition that
 * reports a localised name, and a notifier whose four methods forward script, scene,
 * animation-or-view and units changes to native code. Each wrapper is built through its
 * InternalFactory, which constructs it from a NativeHandleInit and takes ownership of the handle
 * before returning it. Every member call then runs RuntimeChecks, casts the stored handle to the
 * native pointer type, invokes a Module1 function and keeps the wrapper alive until that call
 * returns.
 */
#pragma warning disable CS1591

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcAnEvent : LcOpBoolASTCondition
    {
#pragma warning disable CA1045
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected LcAnEvent(
                ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public unsafe static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(
                ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            Autodesk.Pelvotor.Api.Interop.LcAnEvent @this =
                    new Autodesk.Pelvotor.Api.Interop.LcAnEvent(
                            ref reserved);
            // Ownership is taken before the wrapper is returned, so callers only ever receive a
            // handle that already owns its native object.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(@this);
            return @this;
        }
#pragma warning restore CA1045

        /// <summary>
        /// Reported as false for every instance, whatever the native object's state.
        /// </summary>
        public override bool IsReadOnly => false;

        /// <summary>
        /// The untyped handle is reinterpreted here without any check; the public methods call
        /// RuntimeChecks before using it.
        /// </summary>
        internal unsafe global::LcAnEvent* GetNativePtr()
        {
            return (global::LcAnEvent*)
                    Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
        }

        public unsafe string GetLocalisedName()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            // The native result is copied into a new managed string, so the returned value no
            // longer depends on native memory after this line.
            string localisedName = new string(global::Module1.bfp(GetNativePtr()));
            // Keeps the wrapper reachable until the native call has finished, so it cannot be
            // collected while its pointer is still in use.
            System.GC.KeepAlive(this);
            return localisedName;
        }
    }

    /// <summary>
    /// Derives directly from NativeHandle, unlike LcAnEvent, and only forwards change
    /// notifications.
    /// </summary>
    public class LcAnScriptGUINotify : Autodesk.Pelvotor.Api.NativeHandle
    {
#pragma warning disable CA1045
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected LcAnScriptGUINotify(
                ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public unsafe static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(
                ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            Autodesk.Pelvotor.Api.Interop.LcAnScriptGUINotify @this =
                    new Autodesk.Pelvotor.Api.Interop.LcAnScriptGUINotify(
                            ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(@this);
            return @this;
        }
#pragma warning restore CA1045

        public override bool IsReadOnly => false;

        internal unsafe global::LcAnScriptGUINotify* GetNativePtr()
        {
            return (global::LcAnScriptGUINotify*)
                    Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
        }

        public unsafe void ScriptsChange()
        {
            // Each notify method passes false here, where GetLocalisedName passes true.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            global::Module1.bfo(GetNativePtr());
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public unsafe void SceneChange()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            global::Module1.bfn(GetNativePtr());
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public unsafe void AnimOrViewChange()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            global::Module1.bfm(GetNativePtr());
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public unsafe void UnitsChange()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            global::Module1.bfl(GetNativePtr());
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }
    }

}
