/*
 * Wraps a native camera animation as a subclass of the animation wrapper, adding no instance calls
 * of its own. The static Initialise, Terminate and IsInitialised go straight to native class-level
 * functions and keep no managed state, so the initialised state is held only on the native side.
 * nwiXPtr and NativePtr hide the parent's members with new and read the same stored pointer as the
 * camera type.
 */
namespace PelvoTor.clr
{
  using System;
  using System.Security;
  using System.Runtime.InteropServices;

  
  /// <unmanaged>LcAnCameraAnim</unmanaged>
  public class LcAnCameraAnim : LcAnAnimation {

    /// <summary>
    /// Constructor that wraps a native kfg object.
    /// </summary>
    /// <param name="init">Contains kfg object pointer and ownership</param>
    public LcAnCameraAnim(System.ValueType init) : base(init) {  
    }
    
    new static public NWBase nwiFactory(System.ValueType init)
    {
      return new LcAnCameraAnim(init);
    }

    /// <summary>
    /// Static, so it needs no instance. IsInitialised asks the native side about the result; no
    /// managed flag is set here.
    /// </summary>
    static public void Initialise() {
      LcAnCameraAnim_Wrapper_NATIVE_LcAnCameraAnim_Initialiser();
    }
    
    static public void Terminate() {
      LcAnCameraAnim_Wrapper_NATIVE_LcAnCameraAnim_Terminator();
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    static public bool IsInitialised() {
      // The native answer comes back as a one-byte bool.
      return LcAnCameraAnim_Wrapper_NATIVE_LcAnCameraAnim_IsInitialised();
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
      
      return "LcAnCameraAnim";
    }



    #region IDisposable handling
    
    /// <summary>
    /// Uses new rather than override, so which typed pointer a call gets depends on the static type
    /// it is made through.
    /// </summary>
    protected new unsafe LcAnCameraAnim_Wrapper* nwiXPtr()
    {
      return (LcAnCameraAnim_Wrapper*)m_nwi_ptr;
    }
    

    
    protected new unsafe LcAnCameraAnim_Wrapper* NativePtr { get { return nwiXPtr();}}
    
    private void nwiDisposeManaged()
    {
      wrapper_cleanup(false);
    }
    
    private void nwiDisposeUnmanaged()
    {
      if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcAnCameraAnim should be " +
                                 "supressed for eDOES_NOT_OWN");
      wrapper_cleanup(true);
    }

    /// <summary>
    /// Each branch passes the same flag to base.Dispose inside finally, so the parent animation's
    /// cleanup still runs if the cleanup here throws.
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
