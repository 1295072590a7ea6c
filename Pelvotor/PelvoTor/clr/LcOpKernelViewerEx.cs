using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
/// <summary>
/// LcOpKernelViewerEx Wrapper class for global::LcOpKernelViewerEx 
/// </summary> <remarks>
/// Class for retrieving OpKernelViewer information. This provides
/// access to informant to the user interface that is internal to
/// Pelvotor.
/// </remarks>
 public class LcOpKernelViewerEx : NWBase 
{
#region Constructor
public LcOpKernelViewerEx( ValueType init ) : base( init ) {}
#endregion
#region Class Factory
public static new NWBase nwiFactory( ValueType init ) { return new LcOpKernelViewerEx( init ); }
#endregion
unsafe 
public static new LcOpKernelViewerEx 
nwiCreator( IntPtr ptr_in 
          , SByte* ptr_name, NWInit.EPtrType ptr_type,IObjectManager manager) 
{
    //if it's NULL, don't bother passing it to the C# Object Factory
    global::LcOpKernelViewerEx *pcpptype_ptr = (global::LcOpKernelViewerEx *)ptr_in;


    // Returns null for a null native pointer without consulting the factory.
    if (pcpptype_ptr == null)
            return null;
    
    // Any pointer type other than eDOES_NOT_OWN or eREF loses the passed manager, so the resulting
    // wrapper manages its own lifetime.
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
    // ptr_name+2 skips two leading characters of the native static name. This name is used only
    // when the dynamic type name is not registered.
    String testtype = "PelvoTor.clr." + new String(ptr_name+2);
    NWInit init;

    init.m_nwi_ptr = pcpptype_ptr; 
    init.m_nwi_ptr_type = ptr_type;
    init.m_nwi_manager = manager;


    // If both lookups fail, the caller gets null instead of an exception, so a wrapper type that
    // is not registered is silent.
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
    return (LcOpKernelViewerEx) res;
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
{ return "LcOpKernelViewerEx"; }
#region NWBase Implementation

unsafe protected  global::LcOpKernelViewerEx * nwiXPtr()
{
  return (global::LcOpKernelViewerEx *) m_nwi_ptr;
}

protected unsafe global::LcOpKernelViewerEx * NativePtr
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
// Explicit disposal throws for eDOES_NOT_OWN. Only the finalizer path tolerates a borrowed
// pointer.
if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
{
  throw new LorravexException( "Internal error: "
      +"!LcOpKernelViewerEx should be supressed for eDOES_NOT_OWN");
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
