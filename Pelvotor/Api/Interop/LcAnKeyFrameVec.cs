using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// An element of type LcAnKeyFrameVec.
  /// </summary>
  /// <remarks>
  /// This class self-manages its corresponding plug-in object and
  /// converts between the raw pointer and the managed object.  You
  /// should never have to delete the underlying native plug-in
  /// object, nor even interrogate the native pointer.
  /// </remarks>
  public class LcAnKeyFrameVec : Api.NativeHandle
  {
    /// <summary>
    /// Protected so wrappers are made only through InternalCreator, which maps a null native
    /// pointer to null.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcAnKeyFrameVec(ref Internal.ApiImplementation.NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// An empty vector, for an animation to fill (GetOrderedKeyFrames, FindKeyframesAround).
    /// </summary>
    public unsafe LcAnKeyFrameVec()
      : this(new Internal.ApiImplementation.NativeHandleInit(global::NativeMethods.KeyFrameVecNew(), Internal.ApiImplementation.NativeHandleOwnership.Owned, null))
    {
    }

    private LcAnKeyFrameVec(Internal.ApiImplementation.NativeHandleInit init)
      : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static new Api.NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
    {
      Api.NativeHandle class__ = new LcAnKeyFrameVec(ref reserved);
      Internal.ApiImplementation.NativeHandleImpl.GetOwnership(class__);
      return class__;
    }

    /// <summary>
    /// This object is never read-only
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return false; }
    }

    /// <summary>
    /// Creates a new <see cref="LcAnKeyFrameVec"/> from a native pointer.
    /// </summary>
    /// <param name="handleIn">A native object. Must be of type <i>LcAnKeyFrameVec</i></param>
    /// <param name="ownership">Ownership of the native object. This controls how
    ///   the managed class will deal with the native object when it finishes.</param>
    /// <param name="parent">A parent object. The child will be Disposed before
    /// the parent.</param>
    /// <remarks>
    /// <para>This object provides the proper managed container
    /// from a native plug-in function.</para>
    /// </remarks>
    /// <returns>A <see cref="LcAnKeyFrameVec"/> - Null if the native pointer is null</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static new LcAnKeyFrameVec InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, Api.NativeHandle parent)
    {
      global::KeyFrameVector* native_handleIn= (global::KeyFrameVector*)(handleIn.ToPointer());
      // A null native pointer gives null rather than a wrapper around nothing, so callers must
      // check the result.
      if (native_handleIn==null)
      {
        return null;
      }
      Internal.ApiImplementation.NativeHandleInit init= new Internal.ApiImplementation.NativeHandleInit(native_handleIn, ownership, parent);
      return (LcAnKeyFrameVec)LcAnKeyFrameVec.InternalFactory(ref init);
    }

    /// <summary>
    /// The native type here is KeyFrameVector, not a type named after this class, so casts
    /// elsewhere must use that name.
    /// </summary>
    internal unsafe  global::KeyFrameVector* GetNativePtr()
    {
      void* nativePtr= Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      System.GC.KeepAlive(this);
      return (global::KeyFrameVector*) nativePtr;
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
    /// <returns>A <see cref="System.Int32"/></returns>
    public unsafe System.Int32 Size( )
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // The size comes from the native vector each call and is not cached, so it reflects any
      // later native fills.
      System.Int32 _result_= global::NativeMethods.KeyFrameVecSize(GetNativePtr());
      System.GC.KeepAlive(this);
      return _result_;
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
    /// <param name="n">A <b>System.Int32</b></param>
    /// <returns>A <see cref="Autodesk.Pelvotor.Api.Interop.LcAnKeyFrame"/></returns>
    public unsafe LcAnKeyFrame ItemAt( System.Int32 n )
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // The index is passed as is; no range check is made here, so bounds are the native side's
      // concern.
      global::LcAnKeyFrame* _result_= global::NativeMethods.KeyFrameVecItemAt(GetNativePtr(), n);
      System.GC.KeepAlive(n);
      // Each item is an owned child of this vector and is disposed before it.
      return LcAnKeyFrame.InternalCreator((System.IntPtr)_result_, Internal.ApiImplementation.NativeHandleOwnership.OwnedChild, this);
    }
  }
}
