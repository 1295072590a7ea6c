/*
 * Wraps a native clip animation, another subclass of the animation wrapper with no instance
 * operations of its own. Three static calls set up, tear down and query class-level native state
 * without going through any object, and the managed class stores none of that state. The typed
 * pointer members hide the parent's with new, and disposal mirrors the parent: managed cleanup on
 * explicit dispose, unmanaged cleanup on finalization, with base.Dispose in finally.
 */
namespace PelvoTor.clr
{
  using System;
  using System.Security;
  using System.Runtime.InteropServices;

  
  /// <unmanaged>LcAnClipAnim</unmanaged>
  public class LcAnClipAnim : LcAnAnimation {

    /// <summary>
    /// Constructor that wraps a native kfg object.
    /// </summary>
    /// <param name="init">Contains kfg object pointer and ownership</param>
    public LcAnClipAnim(System.ValueType init) : base(init) {  
    }
    
    new static public NWBase nwiFactory(System.ValueType init)
    {
      return new LcAnClipAnim(init);
    }

    /// <summary>
    /// A pure pass-through to the native initialiser. No instance is needed, and nothing is
    /// recorded here that Terminate or IsInitialised could read.
    /// </summary>
    static public void Initialise() {
      LcAnClipAnim_Wrapper_NATIVE_LcAnClipAnim_Initialiser();
    }
    
    static public void Terminate() {
      LcAnClipAnim_Wrapper_NATIVE_LcAnClipAnim_Terminator();
    }
    
    /// <summary>
    /// Reports the native state directly, marshalled as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    static public bool IsInitialised() {
      return LcAnClipAnim_Wrapper_NATIVE_LcAnClipAnim_IsInitialised();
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
      
      return "LcAnClipAnim";
    }



    #region IDisposable handling
    
    /// <summary>
    /// Reads the same m_nwi_ptr the parent uses and only changes the pointer type; no check is made
    /// that the object really is a clip animation.
    /// </summary>
    protected new unsafe LcAnClipAnim_Wrapper* nwiXPtr()
    {
      return (LcAnClipAnim_Wrapper*)m_nwi_ptr;
    }
    

    
    protected new unsafe LcAnClipAnim_Wrapper* NativePtr { get { return nwiXPtr();}}
    
    private void nwiDisposeManaged()
    {
      wrapper_cleanup(false);
    }
    
    private void nwiDisposeUnmanaged()
    {
      // A non-owning wrapper on the finalizer path throws before wrapper_cleanup(true) runs. The
      // finally in Dispose still calls base.Dispose(false).
      if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcAnClipAnim should be " +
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
