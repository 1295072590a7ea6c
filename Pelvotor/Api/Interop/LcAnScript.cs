/*
 * Wraps a native LcAnScript stored as a SavedItem and exposes its two indexed lists, actions and
 * events. Each list is read as a count plus an indexed getter. NumActions or NumEvents gives the
 * length, and GetAction or GetEvent fetches one entry through a native Module1 call, then wraps it
 * through the matching InternalCreator, passing this script along. For a script that reports 3
 * actions, the valid calls are GetAction(0), GetAction(1) and GetAction(2).
 */
#define CODE_ANALYSIS
#pragma warning disable 1591
#pragma warning disable 693

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>Native Api class</summary>
  public partial class LcAnScript : Autodesk.Pelvotor.Api.SavedItem
  {
    #region Constructor
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnScript(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init) { }

    /// <summary>Internal Factory (do not use)</summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public new static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      var result = new Autodesk.Pelvotor.Api.Interop.LcAnScript(ref reserved);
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
    internal unsafe global::LcAnScript* GetNativePtr()
    {
      var result = (global::LcAnScript*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return result;
    }
    /// <summary>Returns the number of actions in the script.</summary>
    /// <returns>The number of actions in the script.</returns>
    public unsafe int NumActions()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // The count comes straight from native code on every call, so it reflects the script as it
      // stands at that moment.
      var result = global::Module1.aep(GetNativePtr());
      System.GC.KeepAlive(this);
      return result;
    }
    /// <summary>Returns an action from the script.</summary>
    /// <param name="index">The index.</param>
    /// <returns>The action.</returns>
    public unsafe Autodesk.Pelvotor.Api.Interop.LcAnAction GetAction(int index)
    {
      // The managed side does no range test: index goes to native code as given, so keep it within
      // 0 to NumActions() - 1.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      var result = (global::LcAnAction*)global::Module1.aeo(GetNativePtr(), index);
      System.GC.KeepAlive(index);
      // No KeepAlive(this) follows the native call because this is passed to InternalCreator,
      // which keeps the script reachable until the wrapper is built.
      return Autodesk.Pelvotor.Api.Interop.LcAnAction.InternalCreator((System.IntPtr)result, (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership) 1, this);
    }
    /// <summary>Returns the number of events in the script.</summary>
    /// <returns>The number of events in the script.</returns>
    public unsafe int NumEvents()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      var result = global::Module1.aen(GetNativePtr());
      System.GC.KeepAlive(this);
      return result;
    }
    /// <summary>Returns an event from the script.</summary>
    /// <param name="index">The index.</param>
    /// <returns>The event.</returns>
    public unsafe Autodesk.Pelvotor.Api.Interop.LcAnEvent GetEvent(int index)
    {
      // Same pattern as GetAction: keep the index within 0 to NumEvents() - 1. The returned native
      // pointer is wrapped as an LcAnEvent, with this script as the third argument.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      var result = (global::LcAnEvent*)global::Module1.aem(GetNativePtr(), index);
      System.GC.KeepAlive(index);
      return Autodesk.Pelvotor.Api.Interop.LcAnEvent.InternalCreator((System.IntPtr)result, (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership) 1, this);
    }
    #region Internal code
    #endregion
  } // class
} // namespace

#pragma warning restore 1591
#pragma warning restore 693
