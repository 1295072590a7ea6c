using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
/// <summary>
/// <para>Event handler class for receiving notification of exiting edit 
/// mode.</para> <para>LcOpEndEditEvent can be used with the Event Manager 
/// tool. To use this notification class the developer should create a 
/// handler class derived from LcOpEndEditEvent and override the members 
/// they wish to respond to. When an object of the source class register 
/// for notifications from this class the overridden notification members 
/// then get called when the target event occurs.  The delegate callbacks 
/// are make immediately before the event occurs.</para> 
/// </summary>
 public class LcOpEndEditEvent : LcOpStateEvent 
{
#region Constructor
public LcOpEndEditEvent( ValueType init ) : base( init ) {}
#endregion
#region Class Factory
/// <summary>
/// The factory builds the wrapper from an NWInit value and does not copy or own anything itself.
/// </summary>
public static new NWBase nwiFactory( ValueType init ) { return new LcOpEndEditEvent( init ); }
#endregion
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
{ return "LcOpEndEditEvent"; }
#region NWBase Implementation

unsafe protected  global::LcOpEndEditEvent * nwiXPtr()
{
  return (global::LcOpEndEditEvent *) m_nwi_ptr;
}

protected unsafe global::LcOpEndEditEvent * NativePtr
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
// Throws for eDOES_NOT_OWN before any cleanup, so the native object of a borrowed event is never
// released here.
if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
{
  throw new LorravexException( "Internal error: "
      +"!LcOpEndEditEvent should be supressed for eDOES_NOT_OWN");
}
  wrapper_cleanup( true );
}

protected  override void 
Dispose( [MarshalAs(UnmanagedType.U1)] bool bForFinalisation )
{
  // The flag selects the path: true during finalisation with no ownership check, false for
  // explicit disposal with the check.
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
