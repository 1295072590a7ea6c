/*
 * Wraps a native notification object and exposes three parameterless calls. Each call goes to its
 * own Module1 function, with the native pointer as the only argument. Every call runs
 * nwiRuntimeChecks before reading the pointer through nwiXPtr, and ends with GC.KeepAlive.
 * Disposal follows a two-path pattern. Explicit disposal calls wrapper_cleanup(false).
 * Finalization refuses pointers marked eDOES_NOT_OWN and otherwise calls wrapper_cleanup(true).
 */
namespace PelvoTor.clr
{
using System;
using System.Runtime.InteropServices;

#pragma warning disable 1591

public class LcAnSavedViewPlayerNotify : NWBase
{
  public LcAnSavedViewPlayerNotify(ValueType init) : base(init)
  {
  }

  public static new NWBase nwiFactory(ValueType init)
  {
    return new LcAnSavedViewPlayerNotify(init);
  }

  public unsafe void CurrentAnimChanged()
  {
    nwiRuntimeChecks(false);
    global::LcAnSavedViewPlayerNotify* arg1 = ((global::LcAnSavedViewPlayerNotify *)this.nwiXPtr());
    global::Module1.agy(arg1);
    // Keeps this wrapper reachable until agy returns, so the finalizer cannot release the native
    // pointer while the call is still using it.
    GC.KeepAlive(this);
  }

  public unsafe void UpdateAnimPosition()
  {
    nwiRuntimeChecks(false);
    global::LcAnSavedViewPlayerNotify* arg1 = ((global::LcAnSavedViewPlayerNotify *)this.nwiXPtr());
    global::Module1.agz(arg1);
    GC.KeepAlive(this);
  }

  public unsafe void UpdateAnimStatus()
  {
    nwiRuntimeChecks(false);
    global::LcAnSavedViewPlayerNotify* arg1 = ((global::LcAnSavedViewPlayerNotify *)this.nwiXPtr());
    global::Module1.aha(arg1);
    GC.KeepAlive(this);
  }

  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public override bool Equals(System.Object obj)
  {
    return false;
  }

  public override void nwAssign(Object obj)
  {
  }

  public override Object nwCopy()
  {
    return null;
  }

  public override string nwType()
  {
    return "LcAnSavedViewPlayerNotify";
  }

  /// <summary>
  /// Reinterprets the stored m_nwi_ptr as this class's native type without checking it. Declared
  /// new, so it hides the base version.
  /// </summary>
  protected unsafe new global::LcAnSavedViewPlayerNotify* nwiXPtr()
  {
    return (global::LcAnSavedViewPlayerNotify *)this.m_nwi_ptr;
  }

  protected unsafe new global::LcAnSavedViewPlayerNotify* NativePtr
  {
    get {
      return nwiXPtr();
    }
  }

  private void wrapper_destifnotown()
  {
    wrapper_cleanup(false);
  }

  private void wrapper_destifown()
  {
    // The finalizer path may only clean up a pointer this wrapper owns. Reaching it with
    // eDOES_NOT_OWN is treated as an internal error and throws before any cleanup runs.
    if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type) {
      throw new LorravexException("Internal error: !LcAnSavedViewPlayerNotify should be supressed for eDOES_NOT_OWN");
    }
    wrapper_cleanup(true);
  }

  /// <summary>
  /// Both branches wrap their cleanup in try/finally, so base.Dispose still runs with the matching
  /// flag if cleanup throws.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing) 
    {
      try 
      {
        wrapper_destifnotown();
      }
      finally
      {
        base.Dispose(true);
      }
    }
    else 
    {
      try 
      {
        wrapper_destifown();
      }
      finally 
      {
        base.Dispose(false);
      }
    }
  }
}

#pragma warning restore 1591

}
