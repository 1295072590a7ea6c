/*
 * Wraps a native vector of key frames, which the animation calls fill through its handle. A vector
 * can be created empty from managed code, and the wrapper then owns it outright. It can also wrap
 * an existing native vector passed through the init constructor or through nwiCreator. nwiCreator
 * resolves the managed type by name in FactoryDict: first the type reported by the native object,
 * then the caller's name. Size reads the element count from the native side on each call.
 */
namespace PelvoTor.clr
{
  using System;
  using System.Security;
  using System.Runtime.InteropServices;

  
  /// <summary>
  /// The vector type for the LcAnKeyFrame class.
  /// </summary>
  public class LcAnKeyFrameVec : NWBase {

    /// <summary>
    /// Default constructor
    /// </summary>
    public unsafe LcAnKeyFrameVec() : base(null) {
      // Stays false until both allocation and initialisation succeed; the finally below uses it to
      // tell a failed construction from a good one.
      bool success = false;
      try {
        LcAnKeyFrameVec_Wrapper* native_vec = LcAnKeyFrameVec_Wrapper_NATIVE_New();
        // A vector made here is always owned (eOWNS) and has no manager, so disposing the wrapper
        // releases the native vector.
        nwiInit(native_vec, NWInit.EPtrType.eOWNS, null);
        success = true;
      }
      finally {
        // If the native allocation or nwiInit throws, the partly built wrapper is disposed before
        // the exception leaves the constructor.
        if (!success)
          Dispose(true);
      }
    }

    /// <summary>
    /// Constructor that wraps a native kfg object.
    /// </summary>
    /// <param name="init">Contains kfg object pointer and ownership</param>
    public LcAnKeyFrameVec(System.ValueType init) : base(init) {  
    }
    
    new static public NWBase nwiFactory(System.ValueType init)
    {
      return new LcAnKeyFrameVec(init);
    }

    /// <summary>
    /// Returns the current number of elements in the collection
    /// </summary>
    public unsafe int Size() {
      // Returns the count as the native side reports it; an empty vector gives 0.
      nwiRuntimeChecks(false);
      return LcAnKeyFrameVec_Wrapper_NATIVE_Size(NativePtr);
    }
    
    

    /// <summary>
    /// Gives a null result for a null pointer or for a name that is registered under neither
    /// candidate. A registered type that is not an LcAnKeyFrameVec makes the final cast throw
    /// InvalidCastException.
    /// </summary>
    static unsafe public LcAnKeyFrameVec nwiCreator(System.IntPtr ptr_in,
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

      

      // The manager is kept for non-owning and reference-counted pointers and dropped for every
      // other ownership kind.
      switch (ptr_type)
      {
        case NWInit.EPtrType.eDOES_NOT_OWN:
        case NWInit.EPtrType.eOWNS_REF_COUNTED:
          break;
        default:
          manager = null;
          break;
      }

      
      
      // Both name reads start two bytes into ptr_name. The first asks the native object which type
      // it is, and the second reads the name as given; each is prefixed with PelvoTor.clr. to form
      // a lookup key.
      string native_part =  new string(LcAnKeyFrameVec_Wrapper_NATIVE_nwiType ((void*)ptr, ptr_name+2));
      with_clr_ns = "PelvoTor.clr.";
      with_clr_ns += native_part;

      with_ns = "PelvoTor.clr.";
      native_part =  new string(ptr_name+2);
      with_ns += native_part;

      

      NWInit init = new NWInit(ptr, ptr_type, manager);
      // The reported type wins. Only a null from the first lookup leads to the second lookup,
      // which uses the caller's name.
      created = FactoryDict.Factory(with_clr_ns, init);
      if(created == null)      
      {
        created = FactoryDict.Factory(with_ns, init);
        if (created == null)
        {
          return null;
        }
      }
      
      return (LcAnKeyFrameVec)created;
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
      
      return "LcAnKeyFrameVec";
    }

    
    



    #region IDisposable handling
    
    protected unsafe LcAnKeyFrameVec_Wrapper* nwiXPtr()
    {
      return (LcAnKeyFrameVec_Wrapper*)m_nwi_ptr;
    }
    

    
    protected unsafe LcAnKeyFrameVec_Wrapper* NativePtr { get { return nwiXPtr();}}
    
    private void nwiDisposeManaged()
    {
      wrapper_cleanup(false);
    }
    
    private void nwiDisposeUnmanaged()
    {
      // A wrapper that does not own its vector must not reach this finalizer path; if it does, it
      // throws rather than release memory it does not own.
      if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcAnKeyFrameVec should be " +
                                 "supressed for eDOES_NOT_OWN");
      wrapper_cleanup(true);
    }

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
