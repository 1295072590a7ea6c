/*
 * Wraps a native LcAnEvent but derives, through the alias, from PelvoTor.clr.LcOpBoolASTCondition
 * rather than NativeHandle. As a result, its factory returns PelvoTor.clr.NWBase, and its
 * constructor first converts the init record with NativeHandleImpl.OlderInit. GetLocalisedName
 * follows the same sequence as the action wrapper: RuntimeChecks, then the typed pointer from
 * GetNativePtr, then the native Module1.aeh, then a managed string copy.
 */
#define CODE_ANALYSIS
#pragma warning disable 1591
#pragma warning disable 693

namespace Autodesk.Pelvotor.Api.Interop
{
    using LcOpBoolASTCondition = PelvoTor.clr.LcOpBoolASTCondition;  // no newer copy: the PelvoTor.clr wrapper is the one
  /// <summary>Native Api class</summary>
  public partial class LcAnEvent : LcOpBoolASTCondition
  {
    #region Constructor
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnEvent(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.OlderInit(ref init)) { }

    /// <summary>Internal Factory (do not use)</summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public new static PelvoTor.clr.NWBase InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      var result = new Autodesk.Pelvotor.Api.Interop.LcAnEvent(ref reserved);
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
    internal unsafe global::LcAnEvent* GetNativePtr()
    {
      var result = (global::LcAnEvent*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return result;
    }
    /// <summary>Get the localised name of the event.</summary>
    /// <returns>The name of the event.</returns>
    public unsafe string GetLocalisedName()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // Module1.aeh receives the typed native pointer, and the string constructor copies the
      // characters up to the terminating null. KeepAlive keeps the wrapper reachable until that
      // copy has finished.
      var result = new string(global::Module1.aeh(GetNativePtr()));
      System.GC.KeepAlive(this);
      return result;
    }
    #region Internal code
    #endregion
  } // class
} // namespace

#pragma warning restore 1591
#pragma warning restore 693
