#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
    using LcOpAnimationObserver = PelvoTor.clr.LcOpAnimationObserver;  // no newer copy: the PelvoTor.clr wrapper is the one

using System;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

/// <summary>
/// Managed projection of a native observer; it adds no members beyond handle access and ownership.
/// </summary>
public class LcAnSwigObserver : LcOpAnimationObserver {

    /// <summary>
    /// Instantiates a new non-managed representation (projection) of an :LcAnSwigObserver.
    /// </summary>
    /// <param name="init">An initialising value that must be supplied to the base class.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnSwigObserver (ref NativeHandleInit init)
      : base(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.OlderInit(ref init)) {
      // empty
    }

    /// <summary>
    /// Internal use only.
    /// </summary>
    /// <param name="reserved">
    /// A reserved value that must be supplied to the base class constructor. Internal use only.
    /// </param>
    /// <returns>An instance of :LcAnSwigObserver</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static PelvoTor.clr.NWBase InternalFactory(ref NativeHandleInit reserved) {
      // The wrapper is created first; ownership of the native object is claimed next, before it is
      // handed back.
      LcAnSwigObserver result = new LcAnSwigObserver(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    /// <summary>
    /// Gets a value that says whether this instance cannot have its state changed.
    /// </summary>
    public virtual bool IsReadOnly {
      // Marshalled as a single byte to match the native bool.
      [return: MarshalAs(UnmanagedType.U1)]
      get{
        return false;
      }
    }

    internal unsafe global::LcAnSwigObserver* GetNativePtr() {
      // The raw pointer carries no lifetime of its own; it is valid only while this wrapper holds
      // its handle.
      global::LcAnSwigObserver* result = (global::LcAnSwigObserver*)NativeHandleImpl.GetHandle(this).ToPointer();
      // Stops collection of this wrapper before the handle read finishes.
      GC.KeepAlive(this);
      return result;
    }
  }
}
