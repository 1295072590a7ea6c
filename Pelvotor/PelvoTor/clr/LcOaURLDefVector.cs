/*
 * Managed wrapper for a native vector of URL definitions that adds an owning constructor and its
 * own type name on top of LcOaURLDefVectorBase, which supplies Size and nwiCreator.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr {
 public class LcOaURLDefVector: LcOaURLDefVectorBase {
  /// <summary>
  /// Passes a null init to the base, so the base class's own allocating constructor does not run
  /// and only one native block is created.
  /// </summary>
  public unsafe LcOaURLDefVector ()
  : base ((System.ValueType) null) {
   try {
    {
     // Allocates the 12-byte native vector and, rather than calling a native constructor, sets its
     // start, finish and end-of-storage fields to zero, so the new vector is empty and Size
     // returns 0.
     global::LcOaURLDefVector* nTypedPtr = ((global::LcOaURLDefVector*) PelvoTorCpp.global_cpp.@new_array(12, LcUMemory.Alignment.eALIGN_DEFAULT));
     try {
      if (nTypedPtr != null) {
       ((global::LcOaURLDefVector *)nTypedPtr)->m_m_start = 0;
       ((global::LcOaURLDefVector *)nTypedPtr)->m_m_finish = 0;
       ((global::LcOaURLDefVector *)nTypedPtr)->m_m_end_of_storage = 0;
      }
     }
     catch {
      PelvoTorCpp.global_cpp.delete_array_dtor(nTypedPtr);
      throw;
     }
     nwiInit ( (global::LcOaURLDefVector*) nTypedPtr, NWInit.EPtrType.eOWN, null);
    }
   }
   catch {
    // Implement contract LcOaURLDefVector::LcOaURLDefVector: Destruct base on(partially formed) cs-object being thrown away.
    base.Dispose(true);
    throw;
   } // end catch
  } // end ctor LcOaURLDefVector 

  
  public LcOaURLDefVector( System.ValueType init )
	: base( init ) { }
  public static NWBase nwiFactory( System.ValueType init ) { return new LcOaURLDefVector( init ); }

  [return: MarshalAs(UnmanagedType.U1)]
  public override bool Equals(object obj)  { return false; }
  public override void  nwAssign( object obj ) { }
  public override object nwCopy() { return null; }
  public override string /*NWName*/ nwType() { return "LcOaURLDefVector"; }


  /// <summary>
  /// new hides the base class's accessors so they return the vector's own native type over the same
  /// stored pointer.
  /// </summary>
  protected unsafe new global::LcOaURLDefVector*  nwiXPtr() { return (global::LcOaURLDefVector*)m_nwi_ptr; }
  protected unsafe new global::LcOaURLDefVector*  NativePtr { get { return nwiXPtr(); } }private void IDisposable_protected() {  wrapper_cleanup((false));  }
  private void IDisposable_private() { if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
   throw new LorravexException("Internal error: !LcOaURLDefVector should be supressed for eDOES_NOT_OWN");
   wrapper_cleanup((true));    }
  protected override void  Dispose([MarshalAs(UnmanagedType.U1)] bool protecting_ )
	{ if (protecting_) { try { IDisposable_protected(); } finally { base.Dispose(true); } }
	  else		   { try { IDisposable_private();   } finally { base.Dispose(false); } } }
 } // end class LcOaURLDefVector

} // end namespace PelvoTor.clr
