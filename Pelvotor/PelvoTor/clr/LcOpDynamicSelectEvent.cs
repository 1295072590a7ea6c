/*
 * Wraps a native dynamic-select state event that has no accessors of its own. It is built from an
 * existing native pointer through nwiFactory, and it adds only its type name and a typed view of
 * the native pointer.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
/// <summary>
///  LcOpDynamicSelectEvent Wrapper class for global::LcOpDynamicSelectEvent
/// </summary>
public class LcOpDynamicSelectEvent : LcOpStateEvent 
{
#region Constructor
public LcOpDynamicSelectEvent( ValueType init ) : base( init ) {}
#endregion
#region Class Factory
public static new NWBase nwiFactory( ValueType init ) { return new LcOpDynamicSelectEvent( init ); }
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
{ return "LcOpDynamicSelectEvent"; }
#region NWBase Implementation

unsafe protected  global::LcOpDynamicSelectEvent * nwiXPtr()
{
  return (global::LcOpDynamicSelectEvent *) m_nwi_ptr;
}

protected unsafe global::LcOpDynamicSelectEvent * NativePtr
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
      +"!LcOpDynamicSelectEvent should be supressed for eDOES_NOT_OWN");
}
  wrapper_cleanup( true );
}

/// <summary>
/// Finalisation cleans up with wrapper_cleanup(false). Explicit disposal throws for an
/// eDOES_NOT_OWN pointer and otherwise cleans up with wrapper_cleanup(true). In both branches
/// base.Dispose still runs from the finally block.
/// </summary>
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
