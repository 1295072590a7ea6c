/*
 * Wraps a native notification object whose four methods each forward one change signal: scripts,
 * scene, animation or view, and units. Every call runs the runtime checks, passes only this
 * wrapper's native pointer, and then keeps the wrapper alive until the native call returns. No
 * managed state is kept between calls. Disposal follows the same managed and finalizer split as
 * the other wrappers.
 */
namespace PelvoTor.clr
{
  using System;
  using System.Security;
  using System.Runtime.InteropServices;

  
  /// <unmanaged>LcAnScriptGUINotify</unmanaged>
  public class LcAnScriptGUINotify : NWBase {

    /// <summary>
    /// Constructor that wraps a native kfg object.
    /// </summary>
    /// <param name="init">Contains kfg object pointer and ownership</param>
    public LcAnScriptGUINotify(System.ValueType init) : base(init) {  
    }
    
    new static public NWBase nwiFactory(System.ValueType init)
    {
      return new LcAnScriptGUINotify(init);
    }

    /// <summary>
    /// Takes no arguments and returns nothing; the call itself is the whole signal.
    /// </summary>
    public unsafe void ScriptsChange() {
      nwiRuntimeChecks(false);
      LcAnScriptGUINotify_Wrapper_NATIVE_ScriptsChange(NativePtr);
            
      // Prevents the wrapper from being collected, and its finalizer from releasing the native
      // object, before the native call finishes.
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Same pattern as ScriptsChange, for a scene change.
    /// </summary>
    public unsafe void SceneChange() {
      nwiRuntimeChecks(false);
      LcAnScriptGUINotify_Wrapper_NATIVE_SceneChange(NativePtr);
            
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Same pattern, for an animation or view change.
    /// </summary>
    public unsafe void AnimOrViewChange() {
      nwiRuntimeChecks(false);
      LcAnScriptGUINotify_Wrapper_NATIVE_AnimOrViewChange(NativePtr);
            
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Same pattern, for a units change.
    /// </summary>
    public unsafe void UnitsChange() {
      nwiRuntimeChecks(false);
      LcAnScriptGUINotify_Wrapper_NATIVE_UnitsChange(NativePtr);
            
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
      
      return "LcAnScriptGUINotify";
    }
    #region IDisposable handling
    
    /// <summary>
    /// This class derives directly from NWBase, so the typed pointer is declared without new.
    /// </summary>
    protected unsafe LcAnScriptGUINotify_Wrapper* nwiXPtr()
    {
      return (LcAnScriptGUINotify_Wrapper*)m_nwi_ptr;
    }
    

    
    protected unsafe LcAnScriptGUINotify_Wrapper* NativePtr { get { return nwiXPtr();}}
    
    private void nwiDisposeManaged()
    {
      wrapper_cleanup(false);
    }
    
    private void nwiDisposeUnmanaged()
    {
      if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcAnScriptGUINotify " +
                                 "should be supressed for eDOES_NOT_OWN");
      wrapper_cleanup(true);
    }

    /// <summary>
    /// Disposal routes explicit calls to wrapper_cleanup(false) and finalization to
    /// wrapper_cleanup(true). In both cases base.Dispose runs from finally.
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
