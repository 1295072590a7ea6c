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
/// Managed projection of the animation root folder; the static methods act on shared native state,
/// not on an instance.
/// </summary>
public class LcAnRootFolder : FolderItem {

    /// <summary>
    /// Instantiates a new non-managed representation (projection) of an :LcAnRootFolder.
    /// </summary>
    /// <param name="init">An initialising value that must be supplied to the base class.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnRootFolder (ref NativeHandleInit init)
      : base(ref init) {
      // empty
    }

    /// <summary>
    /// Internal use only.
    /// </summary>
    /// <param name="reserved">
    /// A reserved value that must be supplied to the base class constructor. Internal use only.
    /// </param>
    /// <returns>An instance of :LcAnRootFolder</returns>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory (ref NativeHandleInit reserved) {
      // Ownership is taken here, as for every wrapper in this assembly.
      LcAnRootFolder result = new LcAnRootFolder(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    /// <summary>
    /// Gets a value that says whether this instance cannot have its state changed.
    /// </summary>
    public override bool IsReadOnly {
      // Marshalled as a one-byte bool.
      [return: MarshalAs(UnmanagedType.U1)]
      get{
        return false;
      }
    }

    internal unsafe global::LcAnRootFolder* GetNativePtr() {
      // Valid only while this wrapper holds a live handle.
      global::LcAnRootFolder* result = (global::LcAnRootFolder*)NativeHandleImpl.GetHandle(this).ToPointer();
      // Prevents collection before the handle read completes.
      GC.KeepAlive(this);
      return result;
    }


    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    public static void Initialise () {
      //native call
      global::Module1.abw();
    }

    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    public static void Terminate () {
      //native call
      global::Module1.abv();
    }

    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    /// <returns>Description missing from source documentation.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsInitialised () {

      //native call
      global::System.Boolean result = global::Module1.abu();
      // Reports the native state set by Initialise and Terminate; no instance is needed to query
      // it.
      return result;
    }

    /// <summary>
    /// Description missing from source documentation.
    /// </summary>
    /// <returns>Description missing from source documentation.</returns>
    public unsafe double GetLongestTime () {

      // Unlike the player methods, this check passes true rather than false.
      NativeHandleImpl.RuntimeChecks(this, true);

      // trampoline variables
      global::LcAnRootFolder* thisArg = GetNativePtr();




      // native call
      global::System.Double result = global::Module1.abt(thisArg);
      // Keeps this folder wrapper alive until the native query returns.
      GC.KeepAlive(this);
      return result;
    }
  }
}
