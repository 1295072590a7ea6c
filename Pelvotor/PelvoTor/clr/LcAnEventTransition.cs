/*
 * Wraps a native event transition on top of the boolean evaluation context wrapper and adds no
 * operations of its own. Only the identity and disposal members are defined here. nwiXPtr and
 * NativePtr hide the parent's with new to view the stored pointer as a transition, and Dispose
 * routes explicit disposal and finalization to separate cleanup paths before calling the base.
 */
namespace PelvoTor.clr
{
  using System;
  using System.Security;
  using System.Runtime.InteropServices;

  
  /// <unmanaged>LcAnEventTransition</unmanaged>
  public class LcAnEventTransition : LcOpBoolEvalContext {

    /// <summary>
    /// Constructor that wraps a native kfg object.
    /// </summary>
    /// <param name="init">Contains kfg object pointer and ownership</param>
    public LcAnEventTransition(System.ValueType init) : base(init) {  
    }
    
    new static public NWBase nwiFactory(System.ValueType init)
    {
      return new LcAnEventTransition(init);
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
      
      return "LcAnEventTransition";
    }



    #region IDisposable handling
    
    /// <summary>
    /// An unchecked reinterpretation of the shared pointer; it assumes the wrapper was created for
    /// a transition.
    /// </summary>
    protected new unsafe LcAnEventTransition_Wrapper* nwiXPtr()
    {
      return (LcAnEventTransition_Wrapper*)m_nwi_ptr;
    }
    

    
    protected new unsafe LcAnEventTransition_Wrapper* NativePtr { get { return nwiXPtr();}}
    
    private void nwiDisposeManaged()
    {
      wrapper_cleanup(false);
    }
    
    /// <summary>
    /// Only an owning wrapper may reach unmanaged cleanup; a non-owning one throws here before any
    /// native release.
    /// </summary>
    private void nwiDisposeUnmanaged()
    {
      if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcAnEventTransition should " +
                                 "be supressed for eDOES_NOT_OWN");
      wrapper_cleanup(true);
    }

    /// <summary>
    /// Managed cleanup calls wrapper_cleanup(false) and the finalizer path calls
    /// wrapper_cleanup(true). Either way base.Dispose gets the same flag from finally.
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
