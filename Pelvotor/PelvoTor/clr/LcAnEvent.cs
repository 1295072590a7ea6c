/*
 * Wraps a native animation event, which derives from a boolean condition wrapper. It exposes a
 * localised name read from the native side. It also overrides nwiRef, which switches the wrapper
 * to reference-counted ownership and takes a native reference through the base condition type.
 * Disposal follows the managed and finalizer split shared by these wrappers.
 */
namespace PelvoTor.clr
{
  using System;
  using System.Security;
  using System.Runtime.InteropServices;

  
  /// <unmanaged>LcAnEvent</unmanaged>
  public class LcAnEvent : LcOpBoolASTCondition {

    /// <summary>
    /// Constructor that wraps a native kfg object.
    /// </summary>
    /// <param name="init">Contains kfg object pointer and ownership</param>
    public LcAnEvent(System.ValueType init) : base(init) {  
    }
    
    new static public NWBase nwiFactory(System.ValueType init)
    {
      return new LcAnEvent(init);
    }

    /// <summary>
    /// Converts the native name pointer to a managed string on every call, with no caching.
    /// </summary>
    public unsafe string GetLocalisedName() {
      nwiRuntimeChecks(false);
      return new string(LcAnEvent_Wrapper_NATIVE_GetLocalisedName(NativePtr));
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
      
      return "LcAnEvent";
    }



    /// <summary>
    /// The ownership kind is switched to eOWNS_REF_COUNTED before the native reference is taken, so
    /// later disposal treats the wrapper as reference-counted. The reference is taken on the
    /// pointer viewed as the reference-counted base type, through the condition's RefFromBase.
    /// </summary>
    public override unsafe void nwiRef() {
      m_nwi_ptr_type = NWInit.EPtrType.eOWNS_REF_COUNTED;
      LcOpASTCondition_Wrapper_NATIVE_RefFromBase((LcOpBoolRefCountedBase_Wrapper*)nwiXPtr());
    }
    #region IDisposable handling
    
    /// <summary>
    /// Hides the parent's typed pointer. nwiRef calls this version and casts its result to the
    /// reference-counted base.
    /// </summary>
    protected new unsafe LcAnEvent_Wrapper* nwiXPtr()
    {
      return (LcAnEvent_Wrapper*)m_nwi_ptr;
    }
    

    
    protected new unsafe LcAnEvent_Wrapper* NativePtr { get { return nwiXPtr();}}
    
    private void nwiDisposeManaged()
    {
      wrapper_cleanup(false);
    }
    
    private void nwiDisposeUnmanaged()
    {
      if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcAnEvent should be " +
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
