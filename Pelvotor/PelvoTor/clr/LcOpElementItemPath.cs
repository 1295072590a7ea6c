using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
/// <summary>
/// LcOpElementItemPath Wrapper class for global::LcOpElementItemPath
/// </summary> <remarks>
/// LcOpElementItemPath a utility class for retrieving export control
/// paths and elements using the LcOaUAppInterface::EditLevelItemGetPath
/// function.
/// </remarks>
 public partial class LcOpElementItemPath : NWBase 
{
#region Constructor
public LcOpElementItemPath( ValueType init ) : base( init ) {}
#endregion
#region Class Factory
public static new NWBase nwiFactory( ValueType init ) { return new LcOpElementItemPath( init ); }
#endregion
/// <summary>
/// Called when Pelvotor is initialised.
/// </summary>
public static void Initialise()
{
  // A static native call with no wrapper instance. It must run before paths are used, and
  // Terminate undoes it.
  global::LcOpElementItemPath.Initialise();
}
/// <summary>
/// Called when Pelvotor is terminated.
/// </summary>
public static void Terminate()
{
  global::LcOpElementItemPath.Terminate();
}
[return:MarshalAs(UnmanagedType.U1)]
public static bool IsInitialised()
{
  // The native int result is converted to bool, and any nonzero value means true.
  return global::LcOpElementItemPath.IsInitialised() != 0;
}
public string GetPath()
{
nwiRuntimeChecks(false);
unsafe
{
  // The path is a native char pointer 4 bytes into the object. A null pointer gives an empty
  // string, which is the same result as an empty path.
  SByte* retval = *(SByte**)( (byte*)NativePtr + 4 );
  return new String( retval );
}
}
[return:MarshalAs(UnmanagedType.U1)]
public bool IsNull()
{
nwiRuntimeChecks(false);
unsafe
{
  // Reads the same slot as GetPath as an int. Zero means there is no path pointer, which tells a
  // null path apart from an empty one.
  int cmpto = *(int*)( (byte*)NativePtr + 4 );
  return cmpto == 0;
}
}
[return:MarshalAs(UnmanagedType.U1)]
public bool HasElement()
{
nwiRuntimeChecks(false);
unsafe
{
  // The element pointer is the first field. Any nonzero value means an element is present.
  int retval = *(int*)NativePtr;
  return retval != 0;
}
}
public string GetElement()
{
nwiRuntimeChecks(false);
unsafe
{
  // Returns an empty string when the element pointer is null, so use HasElement to tell absence
  // from an empty element.
  SByte* retval = *(SByte**)NativePtr;
  return new String( retval ); 
}
}
public void SetElement( String element )
{
nwiRuntimeChecks(false);
unsafe
{
  // The element is written through the first field, treated as an LcUString. This cast must track
  // the native layout.
  global::LcOpElementItemPath* native_ptr = NativePtr;
  // The element is converted to an unmanaged pointer to an
  // ANSI string
  IntPtr arg_0 = Marshal.StringToHGlobalAnsi( element );
  ((global::LcUString*)native_ptr)->Set( (SByte*)arg_0 );

  // The ANSI buffer is freed right after Set, so the native string must have copied the text by
  // then. Characters with no ANSI form are replaced during conversion, and a null element gives a
  // null pointer.
  Marshal.FreeHGlobal( arg_0 );

}
   // Do nt remove this - it's important
  GC.KeepAlive(this);
}
unsafe 
public static new LcOpElementItemPath 
nwiCreator( IntPtr ptr_in 
          , SByte* ptr_name, NWInit.EPtrType ptr_type,IObjectManager manager) 
{
    //if it's NULL, don't bother passing it to the C# Object Factory
    global::LcOpElementItemPath *pcpptype_ptr = (global::LcOpElementItemPath *)ptr_in;


    if (pcpptype_ptr == null)
            return null;
    
    // Owned pointers lose the manager, while borrowed and referenced pointers keep it.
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
    String testtype = "PelvoTor.clr." + new String(ptr_name+2);
    NWInit init;

    init.m_nwi_ptr = pcpptype_ptr; 
    init.m_nwi_ptr_type = ptr_type;
    init.m_nwi_manager = manager;


    // The dynamic type name is looked up before the static one, and the result is null when
    // neither is registered.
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
    return (LcOpElementItemPath) res;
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
{ return "LcOpElementItemPath"; }
#region NWBase Implementation

unsafe protected  global::LcOpElementItemPath * nwiXPtr()
{
  return (global::LcOpElementItemPath *) m_nwi_ptr;
}

protected unsafe global::LcOpElementItemPath * NativePtr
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
// Throws for non-owning wrappers before wrapper_cleanup, so the borrowed native path is never
// released here.
if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
{
  throw new LorravexException( "Internal error: "
      +"!LcOpElementItemPath should be supressed for eDOES_NOT_OWN");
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
