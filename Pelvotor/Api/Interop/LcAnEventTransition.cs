/*
 * Wraps a native LcAnEventTransition as a PelvoTor.clr.LcOpBoolEvalContext. Its constructor uses
 * the same OlderInit conversion, and its factory returns PelvoTor.clr.NWBase. Beyond IsReadOnly it
 * exposes no public operations; the typed native pointer is reachable only through the internal
 * GetNativePtr, for code in the same assembly.
 */
#define CODE_ANALYSIS
#pragma warning disable 1591
#pragma warning disable 693

namespace Autodesk.Pelvotor.Api.Interop
{
    using LcOpBoolEvalContext = PelvoTor.clr.LcOpBoolEvalContext;  // no newer copy: the PelvoTor.clr wrapper is the one
  /// <summary>Native Api class</summary>
  public partial class LcAnEventTransition : LcOpBoolEvalContext
  {
    #region Constructor
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnEventTransition(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.OlderInit(ref init)) { }

    /// <summary>Internal Factory (do not use)</summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public new static PelvoTor.clr.NWBase InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      var result = new Autodesk.Pelvotor.Api.Interop.LcAnEventTransition(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
      return result;
    }
    #endregion
    /// <summary>Whether the instance is read-only (always false)</summary>
    public virtual bool IsReadOnly
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    #region Internal code
    internal unsafe global::LcAnEventTransition* GetNativePtr()
    {
      // The handle from NativeHandleImpl.GetHandle is cast through IntPtr to the typed pointer.
      // That pointer stays valid only while this wrapper is alive, so callers need their own
      // KeepAlive after using it.
      var result = (global::LcAnEventTransition*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return result;
    }
    #endregion
  } // class
} // namespace

#pragma warning restore 1591
#pragma warning restore 693
