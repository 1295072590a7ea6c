/*
 * Forwards four change notifications from managed code to a native LcAnScriptGUINotify: scripts,
 * scene, animation or view, and units. Each method runs the same three steps. First it calls
 * NativeHandleImpl.RuntimeChecks with false, where the read methods of the other wrappers pass
 * true. Then it calls the matching Module1 entry point with the typed pointer, and finally it
 * calls KeepAlive. None of the four takes arguments or returns a value.
 */
#define CODE_ANALYSIS
#pragma warning disable 1591
#pragma warning disable 693

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>Native Api class</summary>
  public partial class LcAnScriptGUINotify : Autodesk.Pelvotor.Api.NativeHandle
  {
    #region Constructor
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnScriptGUINotify(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init) { }

    /// <summary>Internal Factory (do not use)</summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public new static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      // The class has no public constructor, so wrappers come from InternalFactory or from
      // subclasses.
      var result = new Autodesk.Pelvotor.Api.Interop.LcAnScriptGUINotify(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
      return result;
    }
    #endregion
    /// <summary>Whether the instance is read-only (always false)</summary>
    public override bool IsReadOnly
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    internal unsafe global::LcAnScriptGUINotify* GetNativePtr()
    {
      var result = (global::LcAnScriptGUINotify*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return result;
    }
    public unsafe void ScriptsChange()
    {
      // RuntimeChecks runs before GetNativePtr, so its check happens before any native pointer is
      // taken or used.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::Module1.aeg(GetNativePtr());
      System.GC.KeepAlive(this);
    }
    public unsafe void SceneChange()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::Module1.aef(GetNativePtr());
      System.GC.KeepAlive(this);
    }
    public unsafe void AnimOrViewChange()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::Module1.aee(GetNativePtr());
      System.GC.KeepAlive(this);
    }
    public unsafe void UnitsChange()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      // KeepAlive keeps the wrapper reachable until Module1.aed has returned, because the typed
      // pointer alone does not root the managed object.
      global::Module1.aed(GetNativePtr());
      System.GC.KeepAlive(this);
    }
    #region Internal code
    #endregion
  } // class
} // namespace

#pragma warning restore 1591
#pragma warning restore 693
