/*
 * Wraps a native LcAnScriptGUINotify object in a managed handle so managed code can raise its four
 * change notifications. Instances are built through InternalFactory. Each notification method
 * checks the handle, passes the native pointer to a native routine, and then keeps the wrapper
 * alive until that call returns.
 */
namespace Autodesk.Pelvotor.Api.Interop {
public class LcAnScriptGUINotify : Autodesk.Pelvotor.Api.NativeHandle {
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
protected LcAnScriptGUINotify(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init) {}
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory (ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
LcAnScriptGUINotify ret = new global::Autodesk.Pelvotor.Api.Interop.LcAnScriptGUINotify(ref reserved);
Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
        return ret;
}
public override bool IsReadOnly { [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] get { return false; } }
internal unsafe global::LcAnScriptGUINotify * GetNativePtr () {
        // The stored handle is cast through void* to the native type, and the cast checks nothing.
        return (global::LcAnScriptGUINotify *) (void *) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this); }
public unsafe void ScriptsChange () {
// RuntimeChecks runs before the pointer is read.
Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
global::Module1.agn((global::LcAnScriptGUINotify *) this.GetNativePtr ());
    // Keeps this wrapper reachable until the native call returns. Without it, the garbage
    // collector could collect the wrapper while native code still uses its pointer.
    System.GC.KeepAlive(this);
}
public unsafe void SceneChange () {
Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
// Follows the same check, call and keep-alive order as ScriptsChange.
global::Module1.agm((global::LcAnScriptGUINotify *) this.GetNativePtr ());
    System.GC.KeepAlive(this);
}
public unsafe void AnimOrViewChange () {
Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
global::Module1.agl((global::LcAnScriptGUINotify *) this.GetNativePtr ());
    System.GC.KeepAlive(this);
}
public unsafe void UnitsChange () {
Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
// Follows the same order as the other three notifications.
global::Module1.agk((global::LcAnScriptGUINotify *) this.GetNativePtr ());
    System.GC.KeepAlive(this);
}

}
}
