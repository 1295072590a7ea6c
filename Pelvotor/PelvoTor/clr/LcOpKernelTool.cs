/*
 * Adds tool and gizmo selection to the kernel. The setters cast the managed enum straight to the
 * native enum and call the native setter with 0 as the second argument. The getters read the
 * current value as an int at a fixed byte offset and cast it back. Both enums must therefore keep
 * the same numbers as their native counterparts.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
/// <summary>
/// LcOpKernelTool Wrapper class for global::LcOpKernelTool
/// </summary> <remarks>
/// An OpKernel representing a kernel with support for tools.
/// </remarks>
 public partial class LcOpKernelTool : LcOpKernel
{
#region Constructor
public LcOpKernelTool( ValueType init ) : base( init ) {}
#endregion
#region Class Factory
public static new NWBase nwiFactory( ValueType init ) { return new LcOpKernelTool( init ); }
#endregion
/// <summary>
///  A tool type.
/// </summary>
public enum Tool
  {
  /// <summary>
  /// The values are grouped by range: 0 to 5 for the basic and user tools, the 100s for advanced
  /// selection, the 200s for redline, the 300s for measurement, and -1 for no tool. The numbers are
  /// passed to native code unchanged.
  /// </summary>
  eTOOL_MEASURE_SINGLE_POINT = 307,
  eTOOL_REDLINE_ARROW = 209,
  eTOOL_MEASURE_END = 306,
  eTOOL_MEASURE_AREA = 305,
  eTOOL_MEASURE_ANGLE = 304,
  eTOOL_MEASURE_ACCUMULATIVE_POINTS = 303,
  eTOOL_MEASURE_POINT_STRING = 302,
  eTOOL_MEASURE_POINT_TO_MANY_POINTS = 301,
  eTOOL_MEASURE_POINT_TO_POINT = 300,
  eTOOL_REDLINE_END = 208,
  eTOOL_REDLINE_ERASE = 207,
  eTOOL_REDLINE_TEXT = 206,
  eTOOL_REDLINE_TAG = 205,
  eTOOL_REDLINE_LINESTRING = 204,
  eTOOL_REDLINE_CLOUD = 203,
  eTOOL_REDLINE_ELLIPSE = 202,
  eTOOL_REDLINE_LINE = 201,
  eTOOL_REDLINE_PEN = 200,
  eTOOL_ADV_SELECT_END = 101,
  eTOOL_ADV_SELECT_BOX = 100,
  eTOOL_USER_CUSTOM = 5,
  eTOOL_USER3 = 4,
  eTOOL_USER2 = 3,
  eTOOL_USER1 = 2,
  eTOOL_SELECT = 1,
  eTOOL_NAVIGATOR = 0,
  eTOOL_NONE = -1};
/// <summary>
///  The type of gizmo
/// </summary>
public enum GizmoType
  {
  /// <summary>
  /// As with Tool, these numbers are cast to and from the native gizmo type, so they must not be
  /// renumbered. Values 0 to 2 are general gizmos, 3 to 5 are animator gizmos and 6 to 8 are
  /// section gizmos.
  /// </summary>
  eSECTION_GIZMO_SCALE = 8,
  eSECTION_GIZMO_ROTATE = 7,
  eSECTION_GIZMO_TRANSLATE = 6,
  eANIMATOR_GIZMO_SCALE = 5,
  eANIMATOR_GIZMO_ROTATE = 4,
  eANIMATOR_GIZMO_TRANSLATE = 3,
  eGIZMO_SCALE = 2,
  eGIZMO_ROTATE = 1,
  eGIZMO_TRANSLATE = 0,
  eGIZMO_NONE = -1};
public void SetTool( LcOpKernelTool.Tool tool )
{
nwiRuntimeChecks(false);
unsafe
{
      NativePtr->SetTool( (global::LcOpKernelTool.Tool) tool, 0 );
}
   // Do nt remove this - it's important
  GC.KeepAlive(this);
}
public LcOpKernelTool.Tool GetTool()
{
nwiRuntimeChecks(false);
unsafe
{
  // The cast does not check the value. A stored 305 returns eTOOL_MEASURE_AREA, and a number with
  // no matching member still comes back as an unnamed Tool value.
  int retval = *(int*)( (byte*)NativePtr + 836 );
  return   (LcOpKernelTool.Tool) retval;
}
}
public void SetGizmoType( LcOpKernelTool.GizmoType gizmo_type )
{
nwiRuntimeChecks(false);
unsafe
{
      NativePtr->SetGizmoType( (global::LcOpKernelTool.GizmoType) gizmo_type, 0 );
}
   // Do nt remove this - it's important
  GC.KeepAlive(this);
}
public LcOpKernelTool.GizmoType GetGizmoType()
{
nwiRuntimeChecks(false);
unsafe
{
  // A stored -1 maps to eGIZMO_NONE, and any value outside -1 to 8 is returned as an unnamed
  // GizmoType.
  int retval = *(int*)( (byte*)NativePtr + 840 );
  return   (LcOpKernelTool.GizmoType) retval;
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
{ return "LcOpKernelTool"; }
#region NWBase Implementation

unsafe protected  global::LcOpKernelTool * nwiXPtr()
{
  return (global::LcOpKernelTool *) m_nwi_ptr;
}

protected unsafe global::LcOpKernelTool * NativePtr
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
      +"!LcOpKernelTool should be supressed for eDOES_NOT_OWN");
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
