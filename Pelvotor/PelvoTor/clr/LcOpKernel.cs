/*
 * Exposes the state of the native kernel object to managed code. Three flags come from calls to
 * native members. The updating flag, the editing flag and the current file name are read straight
 * from fixed byte offsets in the native object, so they depend on its memory layout. Every
 * accessor runs nwiRuntimeChecks before it touches NativePtr.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
/// <summary>
/// LcOpKernel Wrapper class for global::LcOpKernel
/// </summary> <remarks>
/// LcOpKernel that represents the global kernel containing state,
/// commands and tools.
/// </remarks>
 public partial class LcOpKernel : LcOpState
{
#region Constructor
public LcOpKernel( ValueType init ) : base( init ) {}
#endregion
#region Class Factory
public static new NWBase nwiFactory( ValueType init ) { return new LcOpKernel( init ); }
#endregion
[return:MarshalAs(UnmanagedType.U1)]
public bool IsEmpty()
{
nwiRuntimeChecks(false);
unsafe
{
  return NativePtr->Empty() != 0;
}
}
[return:MarshalAs(UnmanagedType.U1)]
public bool IsRevokeOk()
{
nwiRuntimeChecks(false);
unsafe
{
  return NativePtr->RevokeOk() != 0;
}
}
/// <summary>
/// And indication that the state has been modified.
/// </summary>
/// <returns>True if the state has been modified.</returns>
[return:MarshalAs(UnmanagedType.U1)]
public bool IsModified()
{
nwiRuntimeChecks(false);
unsafe
{
  return NativePtr->Modified() != 0;
}
}
[return:MarshalAs(UnmanagedType.U1)]
public bool IsUpdating()
{
nwiRuntimeChecks(false);
unsafe
{
  // The field is treated as a counter, not a flag: any positive value means updating. A value of 2
  // gives true, while 0 or a negative value gives false.
  int retval = *(int*)( (byte*)NativePtr + 356 );
  return   retval > 0;
}
}
public string GetCurrentFilename()
{
nwiRuntimeChecks(false);
unsafe
{
  // The field holds a pointer to a null-terminated 8-bit string, which is copied into a new
  // managed String on each call.
  SByte* retval = *(SByte**)( (byte*)NativePtr + 152 );
  return new String( retval );
}
}
[return:MarshalAs(UnmanagedType.U1)]
public bool IsEditing()
{
nwiRuntimeChecks(false);
unsafe
{
  // The same counter rule as in IsUpdating applies, read from a different offset: only values
  // above zero count as editing.
  int retval = *(int*)( (byte*)NativePtr + 324 );
  return   retval > 0;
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
{ return "LcOpKernel"; }
#region NWBase Implementation

unsafe protected  global::LcOpKernel * nwiXPtr()
{
  return (global::LcOpKernel *) m_nwi_ptr;
}

protected unsafe global::LcOpKernel * NativePtr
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
      +"!LcOpKernel should be supressed for eDOES_NOT_OWN");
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
