/*
 * Wraps a native action object so managed code can hold it through the pointer and ownership
 * passed to the constructor. GetLocalisedName forwards to the native object, and disposal releases
 * it either through the managed path or through the finalizer path. nwiCreator goes the other way:
 * it takes a raw pointer and a type name and returns the most specific registered managed wrapper
 * for that pointer. It tries the type the native object reports first, then the name the caller
 * gave.
 */
namespace PelvoTor.clr
{
  using System;
  using System.Security;
  using System.Runtime.InteropServices;

  
  /// <unmanaged>LcAnAction</unmanaged>
  public class LcAnAction : NWBase {

    /// <summary>
    /// Constructor that wraps a native kfg object.
    /// </summary>
    /// <param name="init">Contains kfg object pointer and ownership</param>
    public LcAnAction(System.ValueType init) : base(init) {  
    }
    
    new static public NWBase nwiFactory(System.ValueType init)
    {
      return new LcAnAction(init);
    }

    /// <summary>
    /// Builds a managed string from the pointer the native call returns. Nothing is cached, so each
    /// call asks the native object again.
    /// </summary>
    public unsafe string GetLocalisedName() {
      nwiRuntimeChecks(false);
      return new string(LcAnAction_Wrapper_NATIVE_GetLocalisedName(NativePtr));
    }
    
    

    /// <summary>
    /// Returns null when ptr_in is null or when neither candidate name is registered in
    /// FactoryDict. Otherwise it casts the factory result to LcAnAction, and that cast throws
    /// InvalidCastException if the registered wrapper does not derive from this class.
    /// </summary>
    static unsafe public LcAnAction nwiCreator(System.IntPtr ptr_in,
                                                     SByte* ptr_name,
                                                     NWInit.EPtrType ptr_type,
                                                     IObjectManager manager)
    {
      NWBase created = null;
      string with_ns = null;
      string with_clr_ns = null;
      
      void* ptr = (void*)ptr_in.ToPointer();
      if (ptr == null)
        return null;

      

      // Only non-owning and reference-counted pointers keep the caller's manager. Any other
      // ownership kind, such as eOWNS, is wrapped with a null manager.
      switch (ptr_type)
      {
        case NWInit.EPtrType.eDOES_NOT_OWN:
        case NWInit.EPtrType.eOWNS_REF_COUNTED:
          break;
        default:
          manager = null;
          break;
      }

      
      
      // This type query asks the native action for its type name, skipping the first two
      // characters of the given name.
      string native_part =  new string(LcAnAction_Wrapper_NATIVE_nwiType ((void*)ptr, ptr_name+2));
      // Both candidate names share the namespace prefix. This one uses the type reported by the
      // native object, so a reported type X gives PelvoTor.clr.X; the next one uses the caller's
      // own name.
      with_clr_ns = "PelvoTor.clr.";
      with_clr_ns += native_part;

      with_ns = "PelvoTor.clr.";
      native_part =  new string(ptr_name+2);
      with_ns += native_part;

      

      // The same init value, with its pointer, ownership kind and possibly cleared manager, is
      // handed to both lookups.
      NWInit init = new NWInit(ptr, ptr_type, manager);
      // The native-reported name is tried first, so a derived native object gets its derived
      // wrapper. The caller's name is only the fallback.
      created = FactoryDict.Factory(with_clr_ns, init);
      if(created == null)      
      {
        created = FactoryDict.Factory(with_ns, init);
        if (created == null)
        {
          return null;
        }
      }
      
      return (LcAnAction)created;
    }

    [return:MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj) {
      return false;
    }
      
    

    public override void nwAssign(object obj) {
      
    }

    public override object nwCopy() {
      return null;
    }

    public override string nwType() {
      
      return "LcAnAction";
    }
    #region IDisposable handling
    
    protected unsafe LcAnAction_Wrapper* nwiXPtr()
    {
      return (LcAnAction_Wrapper*)m_nwi_ptr;
    }
    

    
    protected unsafe LcAnAction_Wrapper* NativePtr { get { return nwiXPtr();}}
    
    private void nwiDisposeManaged()
    {
      wrapper_cleanup(false);
    }
    
    private void nwiDisposeUnmanaged()
    {
      // This method is reached on the finalizer path. A wrapper that does not own its native
      // object counts as an internal error here, and the throw happens before any cleanup.
      if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcAnAction should be " +
                                 "supressed for eDOES_NOT_OWN");
      wrapper_cleanup(true);
    }

    /// <summary>
    /// Explicit disposal cleans up through the managed path, and finalization through the unmanaged
    /// path. In both branches base.Dispose sits in finally, so the base class still releases its
    /// state if the class-specific cleanup throws.
    /// </summary>
    protected override void Dispose(
            [MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          nwiDisposeManaged(); 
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
          nwiDisposeUnmanaged();
        }
        finally
        {
          base.Dispose(false);
        }
      }
    }
    #endregion

  }

}//PelvoTor.clr
