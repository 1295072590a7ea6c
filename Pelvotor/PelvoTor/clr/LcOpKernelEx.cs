/*
 * Adds one kernel operation, setting the current saved view. The managed LcOpSavedItem is turned
 * into its native handle and passed to the native kernel, and the wrapper is kept alive until that
 * call returns.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
/// <summary>
/// LcOpKernelEx Wrapper class for global::LcOpKernelEx
/// </summary> <remarks>
/// LcOpKernelEx This class contains some additional methods for the 
///  kernel.
/// </remarks>
 public partial class LcOpKernelEx : LcOpKernelTool
{
#region Constructor
public LcOpKernelEx( ValueType init ) : base( init ) {}
#endregion
#region Class Factory
public static new NWBase nwiFactory( ValueType init ) { return new LcOpKernelEx( init ); }
#endregion
public void SetCurrentSavedView( LcOpSavedItem view )
{
nwiRuntimeChecks(false);
unsafe
{
  // A null view is passed on as a null native pointer rather than rejected. Otherwise the view's
  // Handle is reinterpreted as the native saved-item pointer.
  global::LcOpSavedItem* view_ptr = null;
  if ( view != null )
  {
    view_ptr = (global::LcOpSavedItem*)view.Handle;
  }

  // The call goes through NativePtr. The GC.KeepAlive after the unsafe block keeps this wrapper
  // reachable until the call has returned, so finalisation cannot clean up the native object
  // during the call.
  NativePtr->SetCurrentSavedView( view_ptr );
}
   // Do nt remove this - it's important
  GC.KeepAlive(this);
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
{ return "LcOpKernelEx"; }
#region NWBase Implementation

unsafe protected  global::LcOpKernelEx * nwiXPtr()
{
  return (global::LcOpKernelEx *) m_nwi_ptr;
}

protected unsafe global::LcOpKernelEx * NativePtr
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
      +"!LcOpKernelEx should be supressed for eDOES_NOT_OWN");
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
