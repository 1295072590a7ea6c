using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
/// <summary>
/// <para>Event handler class for receiving notification of the Application 
/// closing.</para> <para>LcOpApplicationCloseEvent can be used with the 
/// Event Manager tool. To use this notification class the developer should
/// create a handler class derived from LcOpApplicationCloseEvent and 
/// override the members they wish to respond to. When an object of the 
/// source class register for notifications from this class the overridden
/// notification members then get called when the target event occurs.  
/// The delegate callbacks are make immediately before the event occurs.
/// </para> 
/// </summary>
 public class LcOpApplicationCloseEvent : LcOpStateEvent 
{
#region Constructor
public LcOpApplicationCloseEvent( ValueType init ) : base( init ) {}
#endregion
#region Class Factory
/// <summary>
/// Used by FactoryDict to create this wrapper when the native type name resolves to
/// LcOpApplicationCloseEvent.
/// </summary>
public static new NWBase nwiFactory( ValueType init ) { return new LcOpApplicationCloseEvent( init ); }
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
{ return "LcOpApplicationCloseEvent"; }
#region NWBase Implementation

unsafe protected  global::LcOpApplicationCloseEvent * nwiXPtr()
{
  return (global::LcOpApplicationCloseEvent *) m_nwi_ptr;
}

protected unsafe global::LcOpApplicationCloseEvent * NativePtr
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
// Explicit disposal is only valid for owned or referenced pointers. A borrowed pointer throws
// here.
if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
{
  throw new LorravexException( "Internal error: "
      +"!LcOpApplicationCloseEvent should be supressed for eDOES_NOT_OWN");
}
  wrapper_cleanup( true );
}

protected  override void 
Dispose( [MarshalAs(UnmanagedType.U1)] bool bForFinalisation )
{
  // base.Dispose always runs, in a finally, whichever branch is taken and whether or not cleanup
  // throws.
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
