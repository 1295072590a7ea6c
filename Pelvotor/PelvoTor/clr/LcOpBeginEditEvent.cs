using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
/// <summary>
/// <para>Event handler class for receiving notification of entering edit 
/// mode.</para> <para>LcOpBeginEditEvent can be used with the Event Manager
/// tool. To use this notification class the developer should create a 
/// handler class derived from LcOpBeginEditEvent and override the members 
/// they wish to respond to. When an object of the source class register 
/// for notifications from this class the overridden notification members 
/// then get called when the target event occurs.  The delegate callbacks 
/// are make immediately before the event occurs.</para> 
/// </summary>
 public class LcOpBeginEditEvent : LcOpStateEvent 
{
#region Constructor
public LcOpBeginEditEvent( ValueType init ) : base( init ) {}
#endregion
#region Class Factory
/// <summary>
/// The type is registered under this name and built by name, so renaming the class breaks creation
/// from native pointers.
/// </summary>
public static new NWBase nwiFactory( ValueType init ) { return new LcOpBeginEditEvent( init ); }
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
{ return "LcOpBeginEditEvent"; }
#region NWBase Implementation

unsafe protected  global::LcOpBeginEditEvent * nwiXPtr()
{
  return (global::LcOpBeginEditEvent *) m_nwi_ptr;
}

protected unsafe global::LcOpBeginEditEvent * NativePtr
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
// Non-owning wrappers throw on explicit disposal. Owned ones release the native event through
// wrapper_cleanup(true).
if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
{
  throw new LorravexException( "Internal error: "
      +"!LcOpBeginEditEvent should be supressed for eDOES_NOT_OWN");
}
  wrapper_cleanup( true );
}

protected  override void 
Dispose( [MarshalAs(UnmanagedType.U1)] bool bForFinalisation )
{
  // Finalisation calls wrapper_cleanup(false) and never throws for ownership, unlike the explicit
  // path below.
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
