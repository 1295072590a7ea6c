#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{

using System;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

/// <summary>
/// Managed projection of the saved-view player's notification target; each method forwards one
/// notification to the native object.
/// </summary>
public partial class LcAnSavedViewPlayerNotify : NativeHandle {

    /// <summary>
    /// Instantiates a new non-managed representation (projection) of an
    /// :LcAnSavedViewPlayerNotify.
    /// </summary>
    /// <param name="init">An initialising value that must be supplied to the base class.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnSavedViewPlayerNotify (ref NativeHandleInit init)
      : base(ref init) {
      // empty
    }

    /// <summary>
    /// Internal use only.
    /// </summary>
    /// <param name="reserved">
    /// A reserved value that must be supplied to the base class constructor. Internal use only.
    /// </param>
    /// <returns>An instance of :LcAnSavedViewPlayerNotify</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory (ref NativeHandleInit reserved) {
      // Ownership is claimed right after construction so the returned handle owns its native
      // object.
      LcAnSavedViewPlayerNotify result = new LcAnSavedViewPlayerNotify(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    /// <summary>
    /// Gets a value that says whether this instance cannot have its state changed.
    /// </summary>
    public override bool IsReadOnly {
      // Marshalled as one byte to match the native bool.
      [return: MarshalAs(UnmanagedType.U1)]
      get{
        return false;
      }
    }

    internal unsafe global::LcAnSavedViewPlayerNotify* GetNativePtr() {
      // Only valid while this wrapper holds a live handle.
      global::LcAnSavedViewPlayerNotify* result = (global::LcAnSavedViewPlayerNotify*)NativeHandleImpl.GetHandle(this).ToPointer();
      // Prevents collection before the handle read completes.
      GC.KeepAlive(this);
      return result;
    }


    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    public unsafe void CurrentAnimChanged () {
      // Throws for a disposed or invalid handle before any native pointer is used.
      NativeHandleImpl.RuntimeChecks(this, false);

      // trampoline variables
      global::LcAnSavedViewPlayerNotify* thisArg = GetNativePtr();




      // native call
      global::Module1.ack(thisArg);
      // Keeps this wrapper alive until the native call returns.
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    public unsafe void UpdateAnimPosition () {
      // Same handle check as the other notifications, run before native code is entered.
      NativeHandleImpl.RuntimeChecks(this, false);

      // trampoline variables
      global::LcAnSavedViewPlayerNotify* thisArg = GetNativePtr();




      // native call
      global::Module1.acj(thisArg);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    public unsafe void UpdateAnimStatus () {
      // Validates the handle first so a disposed notifier never reaches native code.
      NativeHandleImpl.RuntimeChecks(this, false);

      // trampoline variables
      global::LcAnSavedViewPlayerNotify* thisArg = GetNativePtr();




      // native call
      global::Module1.aci(thisArg);
      // Holds this wrapper reachable for the whole native call.
      GC.KeepAlive(this);
    }
  }
}
