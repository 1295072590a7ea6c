/*
 * Wraps a native animation object so managed code can add key frames to it and look them up by
 * time. Each instance method follows the same pattern. It runs RuntimeChecks on the wrapper and
 * rejects disposed arguments. It then turns each wrapper argument into its native pointer, with
 * null staying null, and calls the matching NativeMethods entry. Finally it calls GC.KeepAlive on
 * the wrappers, so none is collected while native code still holds its pointer. Returned key
 * frames are wrapped as OwnedChild with this animation as parent, and vectors passed in are filled
 * in place by the native side.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Interop
{
    using LcOpKeyFrame = PelvoTor.clr.LcOpKeyFrame;  // no newer copy: the PelvoTor.clr wrapper is the one
    using LcOpState = PelvoTor.clr.LcOpState;  // no newer copy: the PelvoTor.clr wrapper is the one
  /// <summary>
  /// An element of type LcAnAnimation.
  /// </summary>
  /// <remarks>
  /// This class self-manages its corresponding plug-in object and
  /// converts between the raw pointer and the managed object.  You
  /// should never have to delete the underlying native plug-in
  /// object, nor even interrogate the native pointer.
  /// </remarks>
  public class LcAnAnimation : LcAnAnimationGroup
  {
    /// <summary>
    /// Protected, so wrappers are built through InternalFactory or subclass constructors. The init
    /// carries the native pointer, its ownership and parent, and goes unchanged to the base.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnAnimation(ref Internal.ApiImplementation.NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// Declared new so that this type's factory, not the base one, builds the wrapper; GetOwnership
    /// is applied to the fresh wrapper before it is returned.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static new Api.NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
    {
      Api.NativeHandle class__ = new LcAnAnimation(ref reserved);
      Internal.ApiImplementation.NativeHandleImpl.GetOwnership(class__);
      return class__;
    }

    /// <summary>
    /// Always false: this wrapper never reports an animation as read-only.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return false; }
    }

    /// <summary>
    /// Reads the raw handle and casts it to the native animation type. KeepAlive here covers only
    /// the lookup, so callers that keep using the pointer must keep the wrapper alive themselves,
    /// as the methods below do after their native calls.
    /// </summary>
    internal unsafe global::LcAnAnimation* GetNativePtr()
    {
      void* nativePtr= Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      System.GC.KeepAlive(this);
      return (global::LcAnAnimation*) nativePtr;
    }



    /// <summary>
    /// Passes keyframe, state, stompTimeTollerance and valid_center to the native add call and
    /// returns its bool result. A null keyframe or state is sent as a null pointer; a disposed one
    /// throws ArgumentException before anything native runs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe System.Boolean AddCoreKeyFrame( LcOpKeyFrame keyframe, LcOpState state, System.Double stompTimeTollerance, [MarshalAs(UnmanagedType.U1)] System.Boolean valid_center)
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcAnAnimation* me= GetNativePtr();
      if (keyframe != null && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.IsDisposed(keyframe))
      {
        throw new System.ArgumentException("Argument 'keyframe' has been Disposed", "keyframe");
      }
      if (state != null && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.IsDisposed(state))
      {
        throw new System.ArgumentException("Argument 'state' has been Disposed", "state");
      }
      global::LcOpKeyFrame* keyframe_native= default(global::LcOpKeyFrame*);
      if (null != keyframe)
      {
        keyframe_native = (global::LcOpKeyFrame*)(Internal.ApiImplementation.NativeHandleImpl.GetHandle(keyframe).ToPointer());
      }
      global::LcOpState* state_native= default(global::LcOpState*);
      if (null != state)
      {
        state_native = (global::LcOpState*)(Internal.ApiImplementation.NativeHandleImpl.GetHandle(state).ToPointer());
      }
      System.Boolean _result_= global::NativeMethods.AnimationAddCoreKeyFrame(me, keyframe_native, state_native, stompTimeTollerance, valid_center);
      // InitDocumentObject(this, state) runs after the native call, so when it returns false and
      // this throws, AnimationAddCoreKeyFrame has already been called.
      if (!Internal.ApiImplementation.NativeHandleImpl.InitDocumentObject(this, state))
      {
        throw new System.ArgumentException("Argument 'state' is associated with a different document", "state");
      }
      // Keeps both arguments and this reachable until after native code has finished with their
      // pointers.
      System.GC.KeepAlive(keyframe);
      System.GC.KeepAlive(state);
      System.GC.KeepAlive(stompTimeTollerance);
      System.GC.KeepAlive(valid_center);
      System.GC.KeepAlive(this);
      return _result_;
    }



    public unsafe LcAnKeyFrame KeyFrameAt( System.Double time )
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // Uses the native KeyFrameTimeEpsilon as the tolerance; the two-argument overload below
      // passes the caller's epsilon instead, e.g. KeyFrameAt(2.0, 0.01) sends 0.01.
      global::LcAnKeyFrame* _result_= global::NativeMethods.AnimationKeyFrameAt(GetNativePtr(), time, global::NativeMethods.KeyFrameTimeEpsilon());
      System.GC.KeepAlive(time);
      // The found key frame is wrapped as OwnedChild whose parent is this animation rather than
      // null.
      return LcAnKeyFrame.InternalCreator((System.IntPtr)_result_, Internal.ApiImplementation.NativeHandleOwnership.OwnedChild, this);
    }

    public unsafe LcAnKeyFrame KeyFrameAt( System.Double time, System.Double epsilon )
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcAnKeyFrame* _result_= global::NativeMethods.AnimationKeyFrameAt(GetNativePtr(), time, epsilon);
      System.GC.KeepAlive(time);
      System.GC.KeepAlive(epsilon);
      return LcAnKeyFrame.InternalCreator((System.IntPtr)_result_, Internal.ApiImplementation.NativeHandleOwnership.OwnedChild, this);
    }

    /// <summary>
    /// Sends only the time, with no tolerance, to AnimationKeyFrameNearest, and wraps the result
    /// the same way as KeyFrameAt.
    /// </summary>
    public unsafe LcAnKeyFrame KeyFrameNearest( System.Double time )
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcAnKeyFrame* _result_= global::NativeMethods.AnimationKeyFrameNearest(GetNativePtr(), time);
      System.GC.KeepAlive(time);
      return LcAnKeyFrame.InternalCreator((System.IntPtr)_result_, Internal.ApiImplementation.NativeHandleOwnership.OwnedChild, this);
    }



    /// <summary>
    /// Fills surrounding in place from the native search around time; a null vector goes on as a
    /// null pointer. Unlike GetOrderedKeyFrames, no document association is set on the vector
    /// afterwards.
    /// </summary>
    public unsafe void FindKeyframesAround( System.Double time, LcAnKeyFrameVec surrounding)
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcAnAnimation* me= GetNativePtr();
      if (surrounding != null && surrounding.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'surrounding' has been Disposed", "surrounding");
      }
      global::KeyFrameVector* surrounding_native= default(global::KeyFrameVector*);
      if (null != surrounding)
      {
        surrounding_native = (global::KeyFrameVector*)(Internal.ApiImplementation.NativeHandleImpl.GetHandle(surrounding).ToPointer());
      }
      global::NativeMethods.AnimationFindKeyframesAround(me, time, surrounding_native);
      System.GC.KeepAlive(time);
      System.GC.KeepAlive(surrounding);
      System.GC.KeepAlive(this);
    }


    /// <summary>
    /// Fills into with this animation's key frames in the order the native call gives them; an
    /// empty LcAnKeyFrameVec from its public constructor works as the target.
    /// </summary>
    public unsafe void GetOrderedKeyFrames( LcAnKeyFrameVec into)
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcAnAnimation* me= GetNativePtr();
      if (into != null && into.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'into' has been Disposed", "into");
      }
      global::KeyFrameVector* into_native= default(global::KeyFrameVector*);
      if (null != into)
      {
        into_native = (global::KeyFrameVector*)(Internal.ApiImplementation.NativeHandleImpl.GetHandle(into).ToPointer());
      }
      global::NativeMethods.AnimationGetOrderedKeyFrames(me, into_native);
      // After the fill, InitDocumentObject(into, this) ties the vector to this animation's
      // document, with the argument order reversed from AddCoreKeyFrame's check; a false result
      // throws.
      if (!Internal.ApiImplementation.NativeHandleImpl.InitDocumentObject(into, this))
      {
        throw new System.ArgumentException("Argument 'into' is associated with a different document", "into");
      }
      System.GC.KeepAlive(into);
      System.GC.KeepAlive(this);
    }


  }
}
