/*
 * Wraps a native collision-observers list for managed code. An instance either builds its own
 * native block in the parameterless constructor and marks it eOWN, or is made around an existing
 * native pointer through nwiFactory, which nwiCreator reaches after it resolves the managed type
 * by name. Dispose sends finalisation and explicit disposal to separate cleanup paths, and
 * base.Dispose runs on both paths even if the cleanup throws.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
/// <summary>
/// LcOpCollisionObserversList Wrapper class for
/// global::LcOpCollisionObserversList
/// </summary>
 public class LcOpCollisionObserversList : NWBase
{
#region Constructor
unsafe public LcOpCollisionObserversList() : base( (System.ValueType)null )
{
  try
  {
    // The pointer returned by Module1.cwe for a 12-byte request is treated as three ints, which
    // are zeroed before nwiInit takes the pointer as eOWN. A null result skips the zeroing but is
    // still passed to nwiInit.
    global::LcOpCollisionObserversList * native_ptr = 
      (global::LcOpCollisionObserversList*)
      Module1.cwe( 12u, LcUMemory.Alignment.eDEFAULT );

    // Initialisation is performed in the managed class wrapper
    if( native_ptr != null )
    {
      int* fields = (int*)native_ptr;
      fields[0] = 0;
      fields[1] = 0;
      fields[2] = 0;
    }
    nwiInit( native_ptr, NWInit.EPtrType.eOWN, null );
  }
  catch
  {
    // On any failure the base is disposed as for finalisation, and the exception is then rethrown
    // unchanged.
    base.Dispose(true);
    throw;
  }
}
#endregion
#region Constructor
public LcOpCollisionObserversList( ValueType init ) : base( init ) {}
#endregion
#region Class Factory
public static new NWBase nwiFactory( ValueType init ) { return new LcOpCollisionObserversList( init ); }
#endregion
unsafe 
public static new LcOpCollisionObserversList 
nwiCreator( IntPtr ptr_in 
          , SByte* ptr_name, NWInit.EPtrType ptr_type,IObjectManager manager) 
{
    //if it's NULL, don't bother passing it to the C# Object Factory
    global::LcOpCollisionObserversList *pcpptype_ptr = (global::LcOpCollisionObserversList *)ptr_in;


    if (pcpptype_ptr == null)
            return null;
    
    // Only borrowed pointers (eDOES_NOT_OWN and eREF) keep their object manager. Every other
    // pointer type has it cleared.
    switch( ptr_type)
    {
    case NWInit.EPtrType.eDOES_NOT_OWN:    
    case NWInit.EPtrType.eREF: 
        break;
    default:
        manager = null;
        break;
    }

    // Get the full type name:
    String type = "PelvoTor.clr." + new String( Module1.cxb( (void*)pcpptype_ptr, ptr_name+2 ) ); 
    // This fallback name is built from the passed name with its first two characters skipped. It
    // is tried only when the lookup by the first name returns null.
    String testtype = "PelvoTor.clr." + new String(ptr_name+2);
    NWInit init;

    init.m_nwi_ptr = pcpptype_ptr; 
    init.m_nwi_ptr_type = ptr_type;
    init.m_nwi_manager = manager;


    NWBase res = FactoryDict.Factory(type,init);
    if(res == null)
    {
        res = FactoryDict.Factory(testtype,init);
        if(res == null)
        {
            // of course, we should throw an exception, but this implementation
            // supports partial assemblies
            return null;
        }
    }
    // The cast throws InvalidCastException if the factory built an object that is neither this
    // class nor a subclass.
    return (LcOpCollisionObserversList) res;
}

#region Object
[return:MarshalAs(UnmanagedType.U1)]
public override bool Equals(Object obj)
{
return false;
}
#endregion


#region NWBase
public override void nwAssign( Object obj )
{
}
public override Object nwCopy()
{
return null;
}
#endregion
public override string nwType()
{ return "LcOpCollisionObserversList"; }
#region NWBase Implementation

unsafe protected  global::LcOpCollisionObserversList * nwiXPtr()
{
  return (global::LcOpCollisionObserversList *) m_nwi_ptr;
}

protected unsafe global::LcOpCollisionObserversList * NativePtr
{
get { return nwiXPtr();}
}

#endregion


#region Dispose support
void
Dispose0()
{
  wrapper_cleanup( false );
}
void
Dispose1()
{
if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
{
  throw new LorravexException( "Internal error: "
      +"!LcOpCollisionObserversList should be supressed for "
      +"eDOES_NOT_OWN");
}
  wrapper_cleanup( true );
}

protected  override void 
Dispose( [MarshalAs(UnmanagedType.U1)] bool bForFinalisation )
{
  if( bForFinalisation )
  {
    try
    {
    Dispose0();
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
    Dispose1();
    }
    finally
    {
      base.Dispose(false);
    }
  }
}
#endregion
}
}
