/*
 * Wraps a native animation and extends the animation group wrapper with calls that add a key frame
 * and read key frames into a caller-supplied LcAnKeyFrameVec. Each call first runs the runtime
 * checks, then passes this wrapper's native pointer along with the native handles of its
 * arguments. Disposal follows the same split as the other wrappers: managed cleanup on explicit
 * dispose, unmanaged cleanup on finalization, and the base Dispose always runs last.
 */
namespace PelvoTor.clr
{
  using System;
  using System.Security;
  using System.Runtime.InteropServices;

  
  /// <unmanaged>LcAnAnimation</unmanaged>
  public class LcAnAnimation : LcAnAnimationGroup {

    /// <summary>
    /// Constructor that wraps a native kfg object.
    /// </summary>
    /// <param name="init">Contains kfg object pointer and ownership</param>
    public LcAnAnimation(System.ValueType init) : base(init) {  
    }
    
    new static public NWBase nwiFactory(System.ValueType init)
    {
      return new LcAnAnimation(init);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool AddCoreKeyFrame(LcOpKeyFrame keyframe, LcOpState state, double stompTimeTollerance, [MarshalAs(UnmanagedType.U1)] bool valid_center) {
      nwiRuntimeChecks(false);
      // Each argument is compared as object, so no overloaded equality operator runs. A null
      // keyframe or state becomes a null native pointer, while the tolerance and valid_center pass
      // through unchanged.
      return LcAnAnimation_Wrapper_NATIVE_AddCoreKeyFrame(
                  NativePtr,
                  ((null != (object)keyframe) ?(LcOpKeyFrame_Wrapper*)(void*)(System.IntPtr)keyframe.Handle:null),
                  ((null != (object)state) ?(LcOpState_Wrapper*)(void*)(System.IntPtr)state.Handle:null), stompTimeTollerance, valid_center);
    }
    
    /// <summary>
    /// Returns nothing. Any result can reach the caller only through the surrounding vector, which
    /// the caller creates and owns; a null vector is passed on as a null pointer.
    /// </summary>
    public unsafe void FindKeyframesAround(double time, LcAnKeyFrameVec surrounding) {
      nwiRuntimeChecks(false);
      LcAnAnimation_Wrapper_NATIVE_FindKeyframesAround(
                  NativePtr, time,
                  ((null != (object)surrounding) ?(LcAnKeyFrameVec_Wrapper*)(void*)(System.IntPtr)surrounding.Handle:null));
            
      // Keeps this wrapper reachable until the native call returns, so the finalizer cannot
      // release the native object while it is still in use.
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Uses the same handle passing as FindKeyframesAround, without a time argument. The into
    /// vector is the only output channel.
    /// </summary>
    public unsafe void GetOrderedKeyFrames(LcAnKeyFrameVec into) {
      nwiRuntimeChecks(false);
      LcAnAnimation_Wrapper_NATIVE_GetOrderedKeyFrames(
                  NativePtr,
                  ((null != (object)into) ?(LcAnKeyFrameVec_Wrapper*)(void*)(System.IntPtr)into.Handle:null));
            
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
      
      return "LcAnAnimation";
    }
    #region IDisposable handling
    
    /// <summary>
    /// Reinterprets the stored m_nwi_ptr as this class's native type. The cast is unchecked, so it
    /// relies on the pointer having been set up for an animation.
    /// </summary>
    protected unsafe LcAnAnimation_Wrapper* nwiXPtr()
    {
      return (LcAnAnimation_Wrapper*)m_nwi_ptr;
    }
    

    
    protected unsafe LcAnAnimation_Wrapper* NativePtr { get { return nwiXPtr();}}
    
    private void nwiDisposeManaged()
    {
      wrapper_cleanup(false);
    }
    
    private void nwiDisposeUnmanaged()
    {
      if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcAnAnimation should be " +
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
