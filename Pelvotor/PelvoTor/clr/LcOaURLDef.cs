/*
 * Wraps a native URL definition that holds a name and a URL as two C string pointers, and copies
 * each into a managed string on request. The parameterless constructor allocates and constructs a
 * native object that the wrapper owns. nwiCreator instead wraps an existing native pointer by
 * looking up a registered factory by type name.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr {
 public class LcOaURLDef : NWBase {
  public unsafe LcOaURLDef ()
  : base ((System.ValueType) null) {
   try {
   {
    // Allocates 16 bytes for the native object; the native constructor runs only on a non-null
    // block, and otherwise a null pointer goes on to nwiInit.
    global::LcOaURLDef* nTypedPtr = ((global::LcOaURLDef*)PelvoTorCpp.global_cpp.@new_array(16, LcUMemory.Alignment.eALIGN_DEFAULT));
    global::LcOaURLDef* nConstructed;
    try {
      nConstructed = (global::LcOaURLDef*) ( nTypedPtr != null ? PelvoTorCpp.LcOaURLDef.ctor(nTypedPtr) : null);
    }
    catch {
      // If the native constructor throws, the raw block is freed here so it does not leak, and the
      // rethrow then reaches the outer catch, which disposes the base.
      PelvoTorCpp.global_cpp.delete_array_dtor(nTypedPtr);
      throw;
    }
    nwiInit ( nConstructed, NWInit.EPtrType.eOWN, null);
   }
   }
   catch {
   // Implement contract LcOaURLDef::LcOaURLDef: Destruct base on(partially formed) cs-object being thrown away.
    base.Dispose(true);
    throw;
   } // end catch
  } // end ctor LcOaURLDef 

  
  public LcOaURLDef( System.ValueType init ): base( init ) { }
  public static NWBase nwiFactory( System.ValueType init ) { return new LcOaURLDef( init ); }

  
  public unsafe  string GetName()
  {
	nwiRuntimeChecks((false)); 
	// Dereferences the pointer stored at offset 0 and copies the null-terminated bytes it points
	// at into a new managed string, so later native changes do not reach the returned value.
	return new string( *(sbyte **) ( (byte *)NativePtr+ 0 )); 
  }
  
  
  public unsafe  string GetURL()
  {
	nwiRuntimeChecks((false)); 
	// Same as GetName, but the pointer it reads sits 4 bytes further into the native object.
	return new string( *(sbyte **) ( (byte *)NativePtr+ 4 )); 
  }
  
  public static unsafe LcOaURLDef nwiCreator( IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager  ) {
   global::LcOaURLDef *    nTypedPtr = (global::LcOaURLDef *)(IntPtr)ptr_in;
   if (nTypedPtr == null)
    return null;
   // Only eDOES_NOT_OWN and eREF wrappers keep the object manager; any other pointer type drops
   // it.
   switch (ptr_type) {
    case NWInit.EPtrType.eDOES_NOT_OWN:                          break;
    case NWInit.EPtrType.eREF:                          break;
    default:                          manager = null; break;
   }
   // Two candidate type names are built, both skipping the first two bytes of ptr_name; the first
   // also passes the native object to marshal_string and is tried before the plain name.
   string typevDesc = "PelvoTor.clr."+PelvoTorCpp.global_cpp.marshal_string( (void*)nTypedPtr, (sbyte*)ptr_name + 2 );
   string typevName = "PelvoTor.clr."+new string( (sbyte*)ptr_name + 2 );
   NWInit initEntry; initEntry.m_nwi_ptr = nTypedPtr; initEntry.m_nwi_ptr_type = ptr_type; initEntry.m_nwi_manager = manager;
   NWBase outObj = FactoryDict.Factory( typevDesc, initEntry );
   if (outObj == null) {
    outObj = FactoryDict.Factory( typevName, initEntry );
    if (outObj == null)
     return null;
   }
   // The cast throws InvalidCastException if the matched factory made an object not derived from
   // LcOaURLDef.
   return (LcOaURLDef)outObj;
  } // end nwiCreator

  [return: MarshalAs(UnmanagedType.U1)]
  public override bool Equals(object obj)  { return false; }
  public override void  nwAssign( object obj ) { }
  public override object nwCopy() { return null; }
  public override string /*NWName*/ nwType() { return "LcOaURLDef"; }


  protected unsafe global::LcOaURLDef*  nwiXPtr() { return (global::LcOaURLDef*)m_nwi_ptr; }
  protected unsafe global::LcOaURLDef*  NativePtr { get { return nwiXPtr(); } }
  private void IDisposable_protected() {  wrapper_cleanup((false));  }
  private void IDisposable_private(){ if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
       throw new LorravexException("Internal error: !LcOaURLDef should be supressed for eDOES_NOT_OWN");
   wrapper_cleanup((true));    }
  protected override void  Dispose([MarshalAs(UnmanagedType.U1)] bool protecting_ )
	{ if (protecting_) { try { IDisposable_protected(); } finally { base.Dispose(true); } }
	  else		   { try { IDisposable_private();   } finally { base.Dispose(false); } } }
 } // end class LcOaURLDef

} // end namespace PelvoTor.clr
