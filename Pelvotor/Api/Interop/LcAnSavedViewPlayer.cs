#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
    using LcOpStateWatcher = PelvoTor.clr.LcOpStateWatcher;  // no newer copy: the PelvoTor.clr wrapper is the one

using System;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

public partial class LcAnSavedViewPlayer : LcOpStateWatcher {

    /// <summary>
    /// Instantiates a new non-managed representation (projection) of an
    /// :LcAnSavedViewPlayer.
    /// </summary>
    /// <param name="init">An initialising value that must be supplied to the base class.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnSavedViewPlayer (ref NativeHandleInit init)
      : base(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.OlderInit(ref init)) {
      // empty
    }

    /// <summary>
    /// Internal use only.
    /// </summary>
    /// <param name="reserved">
    /// A reserved value that must be supplied to the base class constructor. Internal use only.
    /// </param>
    /// <returns>An instance of :LcAnSavedViewPlayer</returns>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static PelvoTor.clr.NWBase InternalFactory(ref NativeHandleInit reserved) {
      // Ownership is claimed before the handle is returned, as for the other wrapper types.
      LcAnSavedViewPlayer result = new LcAnSavedViewPlayer(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    /// <summary>
    /// Gets a value that says whether this instance cannot have its state changed.
    /// </summary>
    public virtual bool IsReadOnly {
      // One-byte marshalling matches the native bool.
      [return: MarshalAs(UnmanagedType.U1)]
      get{
        return false;
      }
    }

    internal unsafe global::LcAnSavedViewPlayer* GetNativePtr() {
      // Valid only while this wrapper keeps its native handle.
      global::LcAnSavedViewPlayer* result = (global::LcAnSavedViewPlayer*)NativeHandleImpl.GetHandle(this).ToPointer();
      // Prevents collection of this wrapper before the handle read completes.
      GC.KeepAlive(this);
      return result;
    }


    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    /// <param name="notify">Description missing from source documentation.</param>
    /// <returns>Description missing from source documentation.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool RegisterNotify (LcAnSavedViewPlayerNotify notify) {

      // The player is checked before the notifier so a bad player fails first.
      NativeHandleImpl.RuntimeChecks(this, false);

      // trampoline variables
      global::LcAnSavedViewPlayer* thisArg = GetNativePtr();

      // A null notifier is allowed and passed as a null pointer; only a disposed one throws.
      if (notify != null && notify.IsDisposed) {
          throw new ArgumentException("Argument 'notify' has been Disposed", "notify");
      }

      global::LcAnSavedViewPlayerNotify* trampolineNotify = null;

      if (notify != null) {
            trampolineNotify = (global::LcAnSavedViewPlayerNotify*)NativeHandleImpl.GetHandle(notify).ToPointer();
      }



      // native call
      global::System.Boolean result = global::Module1.ach(thisArg, trampolineNotify);
      // The notifier stays reachable through the native call so its native object is not freed
      // mid-registration.
      GC.KeepAlive(notify);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    /// <param name="activeAnim">Description missing from source documentation.</param>
    /// <returns>Description missing from source documentation.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool SetSavedViewAnimation (SavedViewpointAnimation activeAnim) {

      // Validates the player before touching the argument.
      NativeHandleImpl.RuntimeChecks(this, false);

      // trampoline variables
      global::LcAnSavedViewPlayer* thisArg = GetNativePtr();

      // Null passes as a null pointer; a disposed animation throws instead of passing a dead
      // handle.
      if (activeAnim != null && activeAnim.IsDisposed) {
          throw new ArgumentException("Argument 'activeAnim' has been Disposed", "activeAnim");
      }

      global::LcOpAnimView* trampolineActiveAnim = null;

      if (activeAnim != null) {
            // The managed SavedViewpointAnimation is handed to native code as the native
            // animation-view type.
            trampolineActiveAnim = (global::LcOpAnimView*)NativeHandleImpl.GetHandle(activeAnim).ToPointer();
      }



      // native call
      global::System.Boolean result = global::Module1.acg(thisArg, trampolineActiveAnim);
      // Keeps the animation wrapper alive until native code has finished with its pointer.
      GC.KeepAlive(activeAnim);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    /// <returns>Description missing from source documentation.</returns>
    public unsafe SavedViewpointAnimation GetSavedViewAnimation () {

      // Only the player is checked; there are no arguments to validate.
      NativeHandleImpl.RuntimeChecks(this, false);

      // trampoline variables
      global::LcAnSavedViewPlayer* thisArg = GetNativePtr();




      // native call
      SavedViewpointAnimation result = SavedViewpointAnimation.InternalCreator(new IntPtr(global::Module1.acf(thisArg)), NativeHandleOwnership.OwnedExternally, null);
      return result;
    }

    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    /// <returns>Description missing from source documentation.</returns>
    public unsafe double GetPosition () {

      NativeHandleImpl.RuntimeChecks(this, false);

      // trampoline variables
      global::LcAnSavedViewPlayer* thisArg = GetNativePtr();




      // native call
      global::System.Double result = global::Module1.ace(thisArg);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    /// <returns>Description missing from source documentation.</returns>
    public unsafe double GetDuration () {

      // Validates the handle before the native duration query.
      NativeHandleImpl.RuntimeChecks(this, false);

      // trampoline variables
      global::LcAnSavedViewPlayer* thisArg = GetNativePtr();




      // native call
      global::System.Double result = global::Module1.acd(thisArg);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    /// <param name="pos">Description missing from source documentation.</param>
    /// <returns>Description missing from source documentation.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool SetPosition (double pos) {

      // pos goes to native code unchanged; no range check is made on the managed side.
      NativeHandleImpl.RuntimeChecks(this, false);

      // trampoline variables
      global::LcAnSavedViewPlayer* thisArg = GetNativePtr();




      // native call
      global::System.Boolean result = global::Module1.acc(thisArg, pos);
      GC.KeepAlive(pos);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    public unsafe void SliderMouseDown () {
      // The handle is checked before native code is told the slider is pressed.
      NativeHandleImpl.RuntimeChecks(this, false);

      // trampoline variables
      global::LcAnSavedViewPlayer* thisArg = GetNativePtr();




      // native call
      global::Module1.acb(thisArg);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    public unsafe void SliderMouseUp () {
      // The handle is checked before native code is told the slider is released.
      NativeHandleImpl.RuntimeChecks(this, false);

      // trampoline variables
      global::LcAnSavedViewPlayer* thisArg = GetNativePtr();




      // native call
      global::Module1.aca(thisArg);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    /// <param name="currentPos">Description missing from source documentation.</param>
    public unsafe void OnHScroll (double currentPos) {
      // currentPos is forwarded unchanged, with no clamping here.
      NativeHandleImpl.RuntimeChecks(this, false);

      // trampoline variables
      global::LcAnSavedViewPlayer* thisArg = GetNativePtr();




      // native call
      global::Module1.abz(thisArg, currentPos);
      GC.KeepAlive(currentPos);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    /// <returns>Description missing from source documentation.</returns>
    public static unsafe LcAnSavedViewPlayer Instance () {



      // native call
      LcAnSavedViewPlayer result = InternalCreator(new IntPtr(global::Module1.aby()), NativeHandleOwnership.OwnedExternally, null);
      // Each call builds its wrapper from the native pointer, so callers should not rely on
      // getting the same managed object back.
      return result;
    }
  }
}
