/*
 * Wraps a native controller observer object and adds no native calls of its own beyond
 * LcOpAnimationControllerObserver. It supplies a factory, a fixed type name, a pointer getter
 * typed for this class, and disposal. Explicit disposal calls wrapper_cleanup(false). Finalization
 * throws on pointers marked eDOES_NOT_OWN and otherwise calls wrapper_cleanup(true).
 */
namespace PelvoTor.clr
{
using System;
using System.Runtime.InteropServices;

#pragma warning disable 1591

public class LcAnSwigControllerObserver : LcOpAnimationControllerObserver
{
  public LcAnSwigControllerObserver(ValueType init) : base(init)
  {
  }

  /// <summary>
  /// Hides the base factory with new. The object built depends on the type named in the call, not
  /// on the runtime type.
  /// </summary>
  public static new NWBase nwiFactory(ValueType init)
  {
    return new LcAnSwigControllerObserver(init);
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
    return "LcAnSwigControllerObserver";
  }

  /// <summary>
  /// Casts m_nwi_ptr to this class's native type with no check that the stored pointer really is
  /// one.
  /// </summary>
  protected unsafe new global::LcAnSwigControllerObserver* nwiXPtr()
  {
    return (global::LcAnSwigControllerObserver *)this.m_nwi_ptr;
  }

  protected unsafe new global::LcAnSwigControllerObserver* NativePtr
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
    // Cleanup during finalization is only allowed for owned pointers. A non-owning wrapper
    // reaching this path is an internal error.
    if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type) {
      throw new LorravexException("Internal error: !LcAnSwigControllerObserver should be supressed for eDOES_NOT_OWN");
    }
    wrapper_cleanup(true);
  }

  /// <summary>
  /// Both branches use try/finally, so base.Dispose always runs with the matching flag.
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
