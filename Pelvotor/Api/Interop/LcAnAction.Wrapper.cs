/*
 * Wraps a native LcAnAction pointer as a managed NativeHandle whose only public query is the
 * action's localised name. InternalFactory builds the wrapper from an init record and passes it to
 * NativeHandleImpl.GetOwnership before returning it. GetNativePtr turns the stored handle back
 * into a typed pointer. GetLocalisedName runs NativeHandleImpl.RuntimeChecks, hands that pointer
 * to the native Module1.aeq, and copies the result into a managed string.
 */
#define CODE_ANALYSIS
#pragma warning disable 1591
#pragma warning disable 693

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>Native Api class</summary>
  public partial class LcAnAction : Autodesk.Pelvotor.Api.NativeHandle
  {
    #region Constructor
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnAction(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init) { }

    /// <summary>Internal Factory (do not use)</summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public new static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      var result = new Autodesk.Pelvotor.Api.Interop.LcAnAction(ref reserved);
      // The wrapper goes through GetOwnership before any caller sees it, so every instance this
      // factory returns has passed that step.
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
    internal unsafe global::LcAnAction* GetNativePtr()
    {
      var result = (global::LcAnAction*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      // KeepAlive only holds the wrapper reachable until the cast is done. The pointer stays
      // usable only while the wrapper lives, so callers such as GetLocalisedName add their own
      // KeepAlive after the native call.
      System.GC.KeepAlive(this);
      return result;
    }
    /// <summary>Get the localised name of the action.</summary>
    /// <returns>The name of the action.</returns>
    public unsafe string GetLocalisedName()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // The string constructor copies the characters up to the terminating null, so the returned
      // string does not refer to native memory afterwards.
      var result = new string(global::Module1.aeq(GetNativePtr()));
      System.GC.KeepAlive(this);
      return result;
    }
    #region Internal code
    #endregion
  } // class
} // namespace

#pragma warning restore 1591
#pragma warning restore 693
