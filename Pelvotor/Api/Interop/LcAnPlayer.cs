#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
    using LcOpAnimationController = PelvoTor.clr.LcOpAnimationController;  // no newer copy: the PelvoTor.clr wrapper is the one

using System;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

/// <summary>
/// Managed projection of the native player; every call checks the handle, then forwards to the
/// native object through its pointer.
/// </summary>
public partial class LcAnPlayer : LcOpAnimationController {

    /// <summary>
    /// Instantiates a new non-managed representation (projection) of an :LcAnPlayer.
    /// </summary>
    /// <param name="init">An initialising value that must be supplied to the base class.</param>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcAnPlayer (ref NativeHandleInit init)
      : base(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.OlderInit(ref init)) {
      // empty
    }

    /// <summary>
    /// Internal use only.
    /// </summary>
    /// <param name="reserved">
    /// A reserved value that must be supplied to the base class constructor. Internal use only.
    /// </param>
    /// <returns>An instance of :LcAnPlayer</returns>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static PelvoTor.clr.NWBase InternalFactory(ref NativeHandleInit reserved) {
      // Constructing alone does not take the native object; the next call records that this
      // wrapper owns it.
      LcAnPlayer result = new LcAnPlayer(ref reserved);
      // Ownership is claimed before the handle is returned, so the wrapper that leaves here
      // already owns the native object.
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    /// <summary>
    /// Gets a value that says whether this instance cannot have its state changed.
    /// </summary>
    public virtual bool IsReadOnly {
      // The return is marshalled as a one-byte bool to match the native bool type.
      [return: MarshalAs(UnmanagedType.U1)]
      get{
        return false;
      }
    }

    internal unsafe global::LcAnPlayer* GetNativePtr() {
      // The pointer is only valid while this wrapper keeps its native handle; callers must not
      // hold it past this wrapper's lifetime.
      global::LcAnPlayer* result = (global::LcAnPlayer*)NativeHandleImpl.GetHandle(this).ToPointer();
      // Keeps this wrapper reachable until the handle has been read, so collection cannot free the
      // native object mid-read.
      GC.KeepAlive(this);
      return result;
    }


    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    /// <param name="scene">Description missing from source documentation.</param>
    /// <param name="activeAnim">Description missing from source documentation.</param>
    /// <param name="duration">Description missing from source documentation.</param>
    /// <returns>Description missing from source documentation.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool SetAnimation (LcAnScene scene, LcAnAnimationGroup activeAnim, double duration) {

      // Runs before any pointer is taken, so a disposed or invalid player fails here and not
      // inside native code.
      NativeHandleImpl.RuntimeChecks(this, false);

      // trampoline variables
      global::LcAnPlayer* thisArg = GetNativePtr();

      // Null is allowed and passes a null pointer; only a disposed, non-null scene is rejected.
      if (scene != null && scene.IsDisposed) {
          throw new ArgumentException("Argument 'scene' has been Disposed", "scene");
      }

      // As with scene, null passes through and only a disposed group throws.
      if (activeAnim != null && activeAnim.IsDisposed) {
          throw new ArgumentException("Argument 'activeAnim' has been Disposed", "activeAnim");
      }

      // Stays null when scene is null, so the native call receives a null pointer for it.
      global::LcAnScene* trampolineScene = null;

      if (scene != null) {
            trampolineScene = (global::LcAnScene*)NativeHandleImpl.GetHandle(scene).ToPointer();
      }

      global::LcAnAnimationGroup* trampolineActiveAnim = null;

      if (activeAnim != null) {
            trampolineActiveAnim = (global::LcAnAnimationGroup*)NativeHandleImpl.GetHandle(activeAnim).ToPointer();
      }



      // native call
      global::System.Boolean result = global::Module1.acn(thisArg, trampolineScene, trampolineActiveAnim, duration);
      // Each argument is kept alive past the native call so no wrapper is collected, and its
      // native object freed, while native code still uses it.
      GC.KeepAlive(scene);
      GC.KeepAlive(activeAnim);
      // duration is a value type, so this call only marks it as used.
      GC.KeepAlive(duration);
      GC.KeepAlive(this);
      return result;
    }
  }
}
