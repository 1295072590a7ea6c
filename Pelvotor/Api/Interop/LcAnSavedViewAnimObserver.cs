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
/// Managed projection of a native observer for saved-view animations; it exposes only handle access
/// and ownership.
/// </summary>
public class LcAnSavedViewAnimObserver : LcOpAnimationControllerObserver {

    /// <summary>
    /// Instantiates a new non-managed representation (projection) of an
    /// :LcAnSavedViewAnimObserver.
    /// </summary>
    /// <param name="init">An initialising value that must be supplied to the base class.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnSavedViewAnimObserver (ref NativeHandleInit init)
      : base(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.OlderInit(ref init)) {
      // empty
    }

    /// <summary>
    /// Internal use only.
    /// </summary>
    /// <param name="reserved">
    /// A reserved value that must be supplied to the base class constructor. Internal use only.
    /// </param>
    /// <returns>An instance of :LcAnSavedViewAnimObserver</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static PelvoTor.clr.NWBase InternalFactory(ref NativeHandleInit reserved) {
      // The wrapper is built first; ownership of the native object is claimed next, before it is
      // returned.
      LcAnSavedViewAnimObserver result = new LcAnSavedViewAnimObserver(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    /// <summary>
    /// Gets a value that says whether this instance cannot have its state changed.
    /// </summary>
    public virtual bool IsReadOnly {
      // The bool is marshalled as one byte to match the native type.
      [return: MarshalAs(UnmanagedType.U1)]
      get{
        return false;
      }
    }

    internal unsafe global::LcAnSavedViewAnimObserver* GetNativePtr() {
      // The pointer holds only while this wrapper keeps its handle.
      global::LcAnSavedViewAnimObserver* result = (global::LcAnSavedViewAnimObserver*)NativeHandleImpl.GetHandle(this).ToPointer();
      // Keeps the wrapper reachable until the handle read finishes.
      GC.KeepAlive(this);
      return result;
    }
  }
}
