#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
    using LcOpAnimationControllerObserver = PelvoTor.clr.LcOpAnimationControllerObserver;  // no newer copy: the PelvoTor.clr wrapper is the one

using System;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

/// <summary>
/// Managed projection of a native controller observer; it only exposes handle access and ownership.
/// </summary>
public partial class LcAnSwigControllerObserver : LcOpAnimationControllerObserver {

    /// <summary>
    /// Instantiates a new non-managed representation (projection) of an
    /// :LcAnSwigControllerObserver.
    /// </summary>
    /// <param name="init">An initialising value that must be supplied to the base class.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnSwigControllerObserver (ref NativeHandleInit init)
      : base(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.OlderInit(ref init)) {
      // empty
    }

    /// <summary>
    /// Internal use only.
    /// </summary>
    /// <param name="reserved">
    /// A reserved value that must be supplied to the base class constructor. Internal use only.
    /// </param>
    /// <returns>An instance of :LcAnSwigControllerObserver</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static PelvoTor.clr.NWBase InternalFactory(ref NativeHandleInit reserved) {
      // Construction does not take ownership by itself; the following call claims the native
      // object for this wrapper.
      LcAnSwigControllerObserver result = new LcAnSwigControllerObserver(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    /// <summary>
    /// Gets a value that says whether this instance cannot have its state changed.
    /// </summary>
    public virtual bool IsReadOnly {
      // The bool is returned as one byte, the width of the native bool.
      [return: MarshalAs(UnmanagedType.U1)]
      get{
        return false;
      }
    }

    internal unsafe global::LcAnSwigControllerObserver* GetNativePtr() {
      // Pointer validity depends on this wrapper staying alive and undisposed.
      global::LcAnSwigControllerObserver* result = (global::LcAnSwigControllerObserver*)NativeHandleImpl.GetHandle(this).ToPointer();
      // Keeps this wrapper reachable until the handle has been read.
      GC.KeepAlive(this);
      return result;
    }
  }
}
