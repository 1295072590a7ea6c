/*
 * Managed wrapper for the base of a native URL-definition vector whose storage is three fields:
 * start, finish and end of storage. It can allocate an empty owned vector, report the element
 * count from the start and finish fields, and wrap an existing native pointer through a factory
 * lookup by type name.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr {
 public class LcOaURLDefVectorBase : NWBase {
  public unsafe LcOaURLDefVectorBase ()
  : base ((System.ValueType) null) {
   try {
   {
    // Allocates 12 bytes and zeroes the three fields directly; any exception in that step frees
    // the block before rethrowing.
    global::LcOaURLDefVectorBase* nTypedPtr = ((global::LcOaURLDefVectorBase*) PelvoTorCpp.global_cpp.@new_array(12, LcUMemory.Alignment.eALIGN_DEFAULT));
    try {
     if (nTypedPtr != null) {
      ((global::LcOaURLDefVectorBase *)nTypedPtr)->m_m_start = 0;
      ((global::LcOaURLDefVectorBase *)nTypedPtr)->m_m_finish = 0;
      ((global::LcOaURLDefVectorBase *)nTypedPtr)->m_m_end_of_storage = 0;
     }
    }
    catch {
      PelvoTorCpp.global_cpp.delete_array_dtor(nTypedPtr);
      throw;
    }
    // The wrapper takes ownership of the block, or of null if the allocation returned none.
    nwiInit ( (global::LcOaURLDefVectorBase*) nTypedPtr, NWInit.EPtrType.eOWN, null);
   }
   }
   catch {
   // Implement contract LcOaURLDefVectorBase::LcOaURLDefVectorBase: Destruct base on(partially formed) cs-object being thrown away.
    base.Dispose(true);
    throw;
   } // end catch
  } // end ctor LcOaURLDefVectorBase 

  
  public LcOaURLDefVectorBase( System.ValueType init ): base( init ) { }
  public static NWBase nwiFactory( System.ValueType init ) { return new LcOaURLDefVectorBase( init ); }

  
  public unsafe int Size()
  {
	// Subtracts the 32-bit start value at offset 0 from the finish value at offset 4 and shifts
	// right by 2, dividing the byte span by 4; a start of 0x1000 and a finish of 0x1010 give 16
	// bytes, so 4 elements, and a freshly built vector gives 0.
	nwiRuntimeChecks((false)); return (*(int  *)((byte *)NativePtr + 4) - *(int  *)((byte *)NativePtr + 0)) >> 2;
  }
  
  public static unsafe LcOaURLDefVectorBase nwiCreator( IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager  ) {
   global::LcOaURLDefVectorBase *    nTypedPtr = (global::LcOaURLDefVectorBase *)(IntPtr)ptr_in;
   if (nTypedPtr == null)
    return null;
   switch (ptr_type) {
    case NWInit.EPtrType.eDOES_NOT_OWN:                          break;
    case NWInit.EPtrType.eREF:                          break;
    default:                          manager = null; break;
   }
   // Unlike the other wrappers, only the plain type name after the first two bytes of ptr_name is
   // looked up, with no marshalled-name attempt first; if no factory matches, the result is null.
   string typevName = "PelvoTor.clr."+new string((sbyte*)ptr_name + 2);
   NWInit initEntry; initEntry.m_nwi_ptr = nTypedPtr; initEntry.m_nwi_ptr_type = ptr_type; initEntry.m_nwi_manager = manager;
   NWBase outObj = FactoryDict.Factory( typevName, initEntry );
   if (outObj == null)
    return null;
   return (LcOaURLDefVectorBase)outObj;
  } // end nwiCreator

  [return: MarshalAs(UnmanagedType.U1)]
  public override bool Equals(object obj)  { return false; }
  public override void  nwAssign( object obj ) { }
  public override object nwCopy() { return null; }
  public override string /*NWName*/ nwType() { return "LcOaURLDefVectorBase"; }


  protected unsafe global::LcOaURLDefVectorBase*  nwiXPtr() { return (global::LcOaURLDefVectorBase*)m_nwi_ptr; }
  protected unsafe global::LcOaURLDefVectorBase*  NativePtr { get { return nwiXPtr(); } }
  private void IDisposable_protected() {  wrapper_cleanup((false));  }
  private void IDisposable_private()
   { if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
      throw new LorravexException("Internal error: !LcOaURLDefVectorBase should be supressed for eDOES_NOT_OWN");
   wrapper_cleanup((true));    }
  protected override void  Dispose([MarshalAs(UnmanagedType.U1)] bool protecting_ )
	{ if (protecting_) { try { IDisposable_protected(); } finally { base.Dispose(true); } }
	  else		   { try { IDisposable_private();   } finally { base.Dispose(false); } } }
 } // end class LcOaURLDefVectorBase

} // end namespace PelvoTor.clr
