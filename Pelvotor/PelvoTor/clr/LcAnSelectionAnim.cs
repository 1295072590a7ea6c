/*
 * Wraps a native selection animation as a subclass of the animation wrapper. It adds three static
 * class-level calls that forward to native functions and keep no managed state, plus one instance
 * call that passes an LcOpState to the native object. That instance call follows the usual
 * sequence: runtime checks, a call with this wrapper's pointer and the argument's handle, then
 * GC.KeepAlive. The typed pointer members hide the parent's, and disposal mirrors the other
 * wrappers.
 */
namespace PelvoTor.clr
{
  using System;
  using System.Security;
  using System.Runtime.InteropServices;

  
  /// <unmanaged>LcAnSelectionAnim</unmanaged>
  public class LcAnSelectionAnim : LcAnAnimation {

    /// <summary>
    /// Constructor that wraps a native kfg object.
    /// </summary>
    /// <param name="init">Contains kfg object pointer and ownership</param>
    public LcAnSelectionAnim(System.ValueType init) : base(init) {  
    }
    
    new static public NWBase nwiFactory(System.ValueType init)
    {
      return new LcAnSelectionAnim(init);
    }

    /// <summary>
    /// Static pass-through with no instance and no managed flag; the native side holds whatever
    /// state it sets.
    /// </summary>
    static public void Initialise() {
      LcAnSelectionAnim_Wrapper_NATIVE_LcAnSelectionAnim_Initialiser();
    }
    
    static public void Terminate() {
      LcAnSelectionAnim_Wrapper_NATIVE_LcAnSelectionAnim_Terminator();
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    static public bool IsInitialised() {
      // The result comes straight from the native query as a one-byte bool.
      return LcAnSelectionAnim_Wrapper_NATIVE_LcAnSelectionAnim_IsInitialised();
    }
    
    /// <summary>
    /// The state is compared as object, so a null state becomes a null native pointer and no
    /// overloaded operator runs. The method returns nothing.
    /// </summary>
    public unsafe void PropogateImplicitCenter(LcOpState state) {
      nwiRuntimeChecks(false);
      LcAnSelectionAnim_Wrapper_NATIVE_PropogateImplicitCenter(
                  NativePtr,
                  ((null != (object)state) ?(LcOpState_Wrapper*)(void*)(System.IntPtr)state.Handle:null));
            
      // Keeps the wrapper reachable until the native call has returned.
      System.GC.KeepAlive(this);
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
      
      return "LcAnSelectionAnim";
    }



    #region IDisposable handling
    
    /// <summary>
    /// Hides the animation's typed pointer and views the same m_nwi_ptr as a selection animation,
    /// without any check.
    /// </summary>
    protected new unsafe LcAnSelectionAnim_Wrapper* nwiXPtr()
    {
      return (LcAnSelectionAnim_Wrapper*)m_nwi_ptr;
    }
    

    
    protected new unsafe LcAnSelectionAnim_Wrapper* NativePtr { get { return nwiXPtr();}}
    
    private void nwiDisposeManaged()
    {
      wrapper_cleanup(false);
    }
    
    private void nwiDisposeUnmanaged()
    {
      if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcAnSelectionAnim should be " +
                                 "supressed for eDOES_NOT_OWN");
      wrapper_cleanup(true);
    }

    /// <summary>
    /// Explicit dispose and finalization each end in base.Dispose with the same flag, called from
    /// finally, so the animation parent cleans up even if the cleanup here throws.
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
