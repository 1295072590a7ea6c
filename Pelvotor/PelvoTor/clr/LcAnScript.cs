/*
 * Wraps a native script that derives from the saved-item wrapper. It exposes two counts, the
 * number of actions and the number of events, both read from the native object on each call. The
 * typed pointer members hide the parent's to view the stored pointer as a script. Disposal
 * separates managed cleanup from finalizer cleanup and always ends in the base Dispose.
 */
namespace PelvoTor.clr
{
  using System;
  using System.Security;
  using System.Runtime.InteropServices;

  
  /// <unmanaged>LcAnScript</unmanaged>
  public class LcAnScript : LcOpSavedItem {

    /// <summary>
    /// Constructor that wraps a native kfg object.
    /// </summary>
    /// <param name="init">Contains kfg object pointer and ownership</param>
    public LcAnScript(System.ValueType init) : base(init) {  
    }
    
    new static public NWBase nwiFactory(System.ValueType init)
    {
      return new LcAnScript(init);
    }

    /// <summary>
    /// Each call goes to the native side; nothing is cached, so the value reflects the script at
    /// the time of the call.
    /// </summary>
    public unsafe int NumActions() {
      nwiRuntimeChecks(false);
      return LcAnScript_Wrapper_NATIVE_NumActions(NativePtr);
    }
    
    /// <summary>
    /// Read the same way as NumActions.
    /// </summary>
    public unsafe int NumEvents() {
      nwiRuntimeChecks(false);
      return LcAnScript_Wrapper_NATIVE_NumEvents(NativePtr);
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
      
      return "LcAnScript";
    }
    #region IDisposable handling
    
    /// <summary>
    /// Reinterprets m_nwi_ptr without checking; it relies on the pointer being a script.
    /// </summary>
    protected new unsafe LcAnScript_Wrapper* nwiXPtr()
    {
      return (LcAnScript_Wrapper*)m_nwi_ptr;
    }
    

    
    protected new unsafe LcAnScript_Wrapper* NativePtr { get { return nwiXPtr();}}
    
    private void nwiDisposeManaged()
    {
      wrapper_cleanup(false);
    }
    
    /// <summary>
    /// Unmanaged cleanup is reserved for owning wrappers; a non-owning one throws instead.
    /// </summary>
    private void nwiDisposeUnmanaged()
    {
      if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcAnScript should be " +
                                 "supressed for eDOES_NOT_OWN");
      wrapper_cleanup(true);
    }

    /// <summary>
    /// Each branch passes the same flag to base.Dispose from finally, so the saved-item parent
    /// still cleans up when the code here fails.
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
