using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
/// <summary>
/// <para>Event handler class for receiving notification of changes to the 
/// linear model units.</para> 
/// <para>LcOpModelUnitsChangedEvent can be used with the Event Manager tool.
/// To use this notification class the developer should create a handler
/// class derived from LcOpModelUnitsChangedEvent and override the members
/// they wish to respond to. When an object of the source class register
/// for notifications from this class the overridden notification members
/// then get called when the target event occurs.  The delegate callbacks 
/// are make immediately before the event occurs.</para> 
/// </summary>
 public class LcOpModelUnitsChangedEvent : LcOpStateEvent 
{
#region Constructor
public LcOpModelUnitsChangedEvent( ValueType init ) : base( init ) {}
#endregion
#region Class Factory
public static new NWBase nwiFactory( ValueType init ) { return new LcOpModelUnitsChangedEvent( init ); }
#endregion
/// <summary>
/// Reads the previous linear unit as a 32-bit int stored 4 bytes into the native event and casts it
/// to LcOaUnit.Linear. No range check is made, so a number the enum does not list comes back as an
/// undeclared enum value.
/// </summary>
public LcOaUnit.Linear GetOldUnits()
{
nwiRuntimeChecks(false);
unsafe
{
  int retval = *(int*)( (byte*)NativePtr + 4 );
  return   (LcOaUnit.Linear) retval;
}
}
/// <summary>
/// Same layout as GetOldUnits, but the new unit is read from byte offset 8. Both offsets must match
/// the native event layout exactly.
/// </summary>
public LcOaUnit.Linear GetNewUnits()
{
nwiRuntimeChecks(false);
unsafe
{
  int retval = *(int*)( (byte*)NativePtr + 8 );
  return   (LcOaUnit.Linear) retval;
}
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
{ return "LcOpModelUnitsChangedEvent"; }
#region NWBase Implementation

unsafe protected  global::LcOpModelUnitsChangedEvent * nwiXPtr()
{
  return (global::LcOpModelUnitsChangedEvent *) m_nwi_ptr;
}

protected unsafe global::LcOpModelUnitsChangedEvent * NativePtr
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
// A wrapper that does not own its native object must never reach explicit disposal. This throws,
// though the finally in Dispose still runs base.Dispose(false).
if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
{
  throw new LorravexException( "Internal error: "
      +"!LcOpModelUnitsChangedEvent should be supressed for eDOES_NOT_OWN");
}
  wrapper_cleanup( true );
}

protected  override void 
Dispose( [MarshalAs(UnmanagedType.U1)] bool bForFinalisation )
{
  // The finalisation path skips the ownership check. An exception escaping on the finalizer thread
  // would end the process.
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
