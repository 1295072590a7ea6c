using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// An element of type LcAnCameraAnim.
  /// </summary>
  /// <remarks>
  /// This class self-manages its corresponding plug-in object and
  /// converts between the raw pointer and the managed object.  You
  /// should never have to delete the underlying native plug-in
  /// object, nor even interrogate the native pointer.
  /// </remarks>
  public class LcAnCameraAnim : LcAnAnimation
  {
    /// <summary>
    /// Constructed only through InternalFactory, which takes ownership of the handle at once.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcAnCameraAnim(ref Internal.ApiImplementation.NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// A new, empty CameraAnim of the engine, not yet in a document (callers insert a copy).
    /// </summary>
    public unsafe LcAnCameraAnim()
      : this(new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(global::NativeMethods.LcAnCameraAnimNew(), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Owned, null))
    {
    }

    private LcAnCameraAnim(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
      : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static new Api.NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
    {
      Api.NativeHandle class__ = new LcAnCameraAnim(ref reserved);
      Internal.ApiImplementation.NativeHandleImpl.GetOwnership(class__);
      return class__;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return false; }
    }

    /// <summary>
    /// Returns the camera-animation native type; base members reach the same object through their
    /// own casts.
    /// </summary>
    internal unsafe  global::LcAnCameraAnim* GetNativePtr()
    {
      void* nativePtr= Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      System.GC.KeepAlive(this);
      return (global::LcAnCameraAnim*) nativePtr;
    }

    /// <summary>
    /// Lower level function
    /// </summary>
    /// <remarks>
    /// <para>This function accesses the plug-in directly using
    /// native code. It therefore has no access to the managed
    /// API's synchronization and memory management.</para>
    /// <para>Don't use it unless you have to for speed!</para>
    /// </remarks>
    public unsafe static new void Initialise( )
    {
      // These static members hide the base ones, so calling them through LcAnAnimation runs the
      // base versions instead.
      global::NativeMethods.CameraAnimInitialise();
    }

    /// <summary>
    /// Lower level function
    /// </summary>
    /// <remarks>
    /// <para>This function accesses the plug-in directly using
    /// native code. It therefore has no access to the managed
    /// API's synchronization and memory management.</para>
    /// <para>Don't use it unless you have to for speed!</para>
    /// </remarks>
    public unsafe static new void Terminate( )
    {
      global::NativeMethods.CameraAnimTerminate();
    }

    /// <summary>
    /// Lower level function
    /// </summary>
    /// <remarks>
    /// <para>This function accesses the plug-in directly using
    /// native code. It therefore has no access to the managed
    /// API's synchronization and memory management.</para>
    /// <para>Don't use it unless you have to for speed!</para>
    /// </remarks>
    /// <returns>A <see cref="System.Boolean"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe static new System.Boolean IsInitialised( )
    {
      // Reports the native type-level state set by Initialise and cleared by Terminate.
      return global::NativeMethods.CameraAnimIsInitialised();
    }
  }
}
