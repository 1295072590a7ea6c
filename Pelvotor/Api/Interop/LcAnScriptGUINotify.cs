/*
 * Wraps a native notification object in a managed handle and forwards four change notifications
 * (scripts, scene, animation or view, units) to native functions. The static factory builds
 * instances and claims the handle. Each notification method runs runtime checks, passes the raw
 * native pointer to its native function, then keeps the wrapper reachable until that call returns.
 * The define keeps the code-analysis suppression attributes in the build.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    #endregion

    public class LcAnScriptGUINotify : NativeHandle
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
          "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcAnScriptGUINotify(ref NativeHandleInit init) : base(ref init)
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
          "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var that = new LcAnScriptGUINotify(ref reserved);
            // Ownership is claimed before the wrapper reaches the caller.
            NativeHandleImpl.GetOwnership(that);
            return that;
        }
        
        public override bool IsReadOnly => false;


        internal unsafe global::LcAnScriptGUINotify* GetNativePtr()
        {
            // The stored handle is reinterpreted as a typed native pointer.
            return (global::LcAnScriptGUINotify*)(void*)NativeHandleImpl.GetHandle(this);
        }

        public unsafe void ScriptsChange()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::Module1.bcj(this.GetNativePtr());
            // Keeps the collector from finalizing this wrapper while the native call above may
            // still use its pointer.
            GC.KeepAlive(this);
        }

        public unsafe void SceneChange()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::Module1.bci(this.GetNativePtr());
            GC.KeepAlive(this);
        }

        public unsafe void AnimOrViewChange()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::Module1.bch(this.GetNativePtr());
            GC.KeepAlive(this);
        }

        public unsafe void UnitsChange()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::Module1.bcg(this.GetNativePtr());
            GC.KeepAlive(this);
        }
    }
}
