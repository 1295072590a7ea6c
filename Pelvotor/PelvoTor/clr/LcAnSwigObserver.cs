/*
 * Wraps a native animation observer object and adds no native calls beyond LcOpAnimationObserver.
 * It provides only the factory, the type name, a class-typed pointer getter and disposal.
 * Finalization cleans up only pointers this wrapper owns, and throws for eDOES_NOT_OWN.
 */
namespace PelvoTor.clr
{
using System;
using System.Runtime.InteropServices;

#pragma warning disable 1591

public class LcAnSwigObserver : LcOpAnimationObserver
{
  public LcAnSwigObserver(ValueType init) : base(init)
  {
  }

  /// <summary>
  /// Declared new, so it hides the base factory. Only calls through LcAnSwigObserver create this
  /// type.
  /// </summary>
  public static new NWBase nwiFactory(ValueType init)
  {
    return new LcAnSwigObserver(init);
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
    return "LcAnSwigObserver";
  }

  /// <summary>
  /// Reinterprets m_nwi_ptr as this class's native type without validation. It hides the base
  /// getter rather than overriding it.
  /// </summary>
  protected unsafe new global::LcAnSwigObserver* nwiXPtr()
  {
    return (global::LcAnSwigObserver *)this.m_nwi_ptr;
  }

  protected unsafe new global::LcAnSwigObserver* NativePtr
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
    // Throws before wrapper_cleanup(true) when the pointer is not owned, so finalization never
    // runs owning cleanup on a borrowed pointer.
    if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type) {
      throw new LorravexException("Internal error: !LcAnSwigObserver should be supressed for eDOES_NOT_OWN");
    }
    wrapper_cleanup(true);
  }

  /// <summary>
  /// Explicit disposal takes the unchecked wrapper_cleanup(false) path. In either branch,
  /// base.Dispose still runs through finally.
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
