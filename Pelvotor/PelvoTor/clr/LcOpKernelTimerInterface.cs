using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
/// <summary>
/// LcOpKernelTimerInterface Wrapper class for 
/// global::LcOpKernelTimerInterface /// <para>A Kernel Timer object is 
/// used to synchronize special tools that interact with the mouse and 
/// keyboard. These tools must perform some of their own timing operations 
/// rather than responding to messages.  This class is characterised by 
/// allmost no public member functions with only the constructor being 
/// available to the developer.  This class is exported because it must 
/// be stored within the state (particularly the AnimatorState) but you 
/// are not expected to use it directly.</para> 
/// </summary>
 public class LcOpKernelTimerInterface : NWBase 
{
#region Constructor
public LcOpKernelTimerInterface( ValueType init ) : base( init ) {}
#endregion
#region Class Factory
public static new NWBase nwiFactory( ValueType init ) { return new LcOpKernelTimerInterface( init ); }
#endregion
unsafe 
public static new LcOpKernelTimerInterface 
nwiCreator( IntPtr ptr_in 
          , SByte* ptr_name, NWInit.EPtrType ptr_type,IObjectManager manager) 
{
    //if it's NULL, don't bother passing it to the C# Object Factory
    global::LcOpKernelTimerInterface *pcpptype_ptr = (global::LcOpKernelTimerInterface *)ptr_in;


    // A null native pointer yields null rather than an empty wrapper.
    if (pcpptype_ptr == null)
            return null;
    
    // Only non-owning and reference pointers keep the object manager. For any other pointer type
    // the manager is dropped, so the wrapper alone answers for the native object.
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
    // ptr_name+2 skips the first two characters of the native name. type asks native code for the
    // object's dynamic type name, and testtype is the static name used as a fallback.
    String testtype = "PelvoTor.clr." + new String(ptr_name+2);
    NWInit init;

    init.m_nwi_ptr = pcpptype_ptr; 
    init.m_nwi_ptr_type = ptr_type;
    init.m_nwi_manager = manager;


    // The most derived registered wrapper is tried first, then the static type. The result is null
    // when neither name is registered.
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
    // The cast throws InvalidCastException if a name maps to a wrapper that does not derive from
    // this class.
    return (LcOpKernelTimerInterface) res;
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
{ return "LcOpKernelTimerInterface"; }
#region NWBase Implementation

unsafe protected  global::LcOpKernelTimerInterface * nwiXPtr()
{
  return (global::LcOpKernelTimerInterface *) m_nwi_ptr;
}

protected unsafe global::LcOpKernelTimerInterface * NativePtr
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
      +"!LcOpKernelTimerInterface should be supressed for "
      +"eDOES_NOT_OWN");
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
