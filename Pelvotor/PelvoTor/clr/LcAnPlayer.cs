/*
 * Lets managed code tell a native player object which animation group in which scene to play, and
 * over what duration. Lifetime of the stored native pointer is handled here as well. SetAnimation
 * first calls nwiRuntimeChecks, then reads the pointer through nwiXPtr, turns each managed
 * argument into a raw pointer through its Handle, and forwards everything to Module1.ale. Disposal
 * has two paths. Explicit disposal calls wrapper_cleanup(false). The finalizer path checks
 * ownership first and then calls wrapper_cleanup(true).
 */
namespace PelvoTor.clr
{
using System;
using System.Runtime.InteropServices;

#pragma warning disable 1591

public class LcAnPlayer : LcOpAnimationController
{
  public LcAnPlayer(ValueType init) : base(init)
  {
  }

  /// <summary>
  /// Declared new, so it hides the base factory instead of overriding it: only calls made through
  /// this type produce an LcAnPlayer.
  /// </summary>
  public static new NWBase nwiFactory(ValueType init)
  {
    return new LcAnPlayer(init);
  }

  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool SetAnimation(LcAnScene scene, LcAnAnimationGroup activeAnim, double duration)
  {
    nwiRuntimeChecks(false);
    global::LcAnPlayer* arg1 = ((global::LcAnPlayer *)this.nwiXPtr());
    global::LcAnAnimationGroup* arg3 = null ;
    global::LcAnScene* arg2 = null ;
    // Each argument is converted on its own. A null argument becomes a null native pointer, so
    // either pointer may be null without the other. Otherwise Handle is cast straight to the
    // native type, with no type check.
    if (scene == null)
      arg2 = null;
    else 
    {
      global::System.IntPtr ptr = scene.Handle;
      global::LcAnScene* temp2 = (global::LcAnScene*)(void*)ptr;
      arg2 = temp2;
    }
    if (activeAnim == null)
      arg3 = null;
    else 
    {
      global::System.IntPtr ptr = activeAnim.Handle;
      global::LcAnAnimationGroup* temp3 = (global::LcAnAnimationGroup*)(void*)ptr;
      arg3 = temp3;
    }
    // Any nonzero result counts as success: ale returning 0 gives false, while 1 or 255 both give
    // true.
    return ((global::Module1.ale(arg1, arg2, arg3, duration)!=0)?true:false);
  }

  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public override bool Equals(System.Object obj)
  {
    return false;
  }

  public override void nwAssign(Object obj)
  {
  }

  public override Object nwCopy()
  {
    return null;
  }

  public override string nwType()
  {
    return "LcAnPlayer";
  }

  protected unsafe new global::LcAnPlayer* nwiXPtr()
  {
    return (global::LcAnPlayer *)this.m_nwi_ptr;
  }

  protected unsafe new global::LcAnPlayer* NativePtr
  {
    get {
      return nwiXPtr();
    }
  }

  private void wrapper_destifnotown()
  {
    wrapper_cleanup(false);
  }

  private void wrapper_destifown()
  {
    if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type) {
      throw new LorravexException("Internal error: !LcAnPlayer should be supressed for eDOES_NOT_OWN");
    }
    wrapper_cleanup(true);
  }

  /// <summary>
  /// The try/finally makes base.Dispose run with the same flag even when cleanup or the ownership
  /// check throws.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing) 
    {
      try 
      {
        wrapper_destifnotown();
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
        wrapper_destifown();
      }
      finally 
      {
        base.Dispose(false);
      }
    }
  }
}

#pragma warning restore 1591

}
