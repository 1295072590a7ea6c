/*
 * Wraps a native comments-set object in a managed NativeHandle and exposes its static lifecycle
 * calls, a shared instance, a notification hookup and the comment owner's name. Native pointers
 * become managed objects through InternalCreator, which turns a null pointer into null and
 * otherwise builds the wrapper through InternalFactory. GetNativePtr reads the raw pointer back
 * for each native call. SetNotify rejects a disposed argument before passing either its native
 * pointer or null.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class LcRmSelectionSetsCommentsSet : NativeHandle
  {
    /// <summary>
    /// Protected, so instances come from InternalFactory, which also hands each new wrapper to
    /// NativeHandleImpl.GetOwnership before returning it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcRmSelectionSetsCommentsSet(ref NativeHandleInit init) : base(ref init)
    {
    }
    [EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcRmSelectionSetsCommentsSet result = new LcRmSelectionSetsCommentsSet(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }
    public override bool IsReadOnly
    {
      [return:MarshalAs(UnmanagedType.U1)]get
      {
        return false;
      }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    unsafe public static LcRmSelectionSetsCommentsSet InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcRmSelectionSetsCommentsSet* p_this = (global::LcRmSelectionSetsCommentsSet*)(handleIn.ToPointer());
      // A null native pointer yields a null wrapper rather than an empty one, so GetInstance
      // returns null when the native side has no object to give.
      if (p_this == null)
      {
        return null;
      }
      NativeHandleInit handleInit = new NativeHandleInit(p_this, ownership, parent);
      return (LcRmSelectionSetsCommentsSet)InternalFactory(ref handleInit);
    }
    internal unsafe global::LcRmSelectionSetsCommentsSet* GetNativePtr()
    {
      void* ptr = (void*)NativeHandleImpl.GetHandle(this);
      // Keeps the wrapper reachable until its handle has been read, so it cannot be collected
      // while the raw pointer is being taken from it.
      GC.KeepAlive(this);
      return (global::LcRmSelectionSetsCommentsSet*)ptr;
    }
    public static new void Initialise()
    {
      LcRmSelectionSetsCommentsSet_Initialise();
    }
    public static new void Terminate()
    {
      LcRmSelectionSetsCommentsSet_Terminate();
    }
    [return:MarshalAs(UnmanagedType.U1)]
    public static new bool IsInitialised()
    {
      return LcRmSelectionSetsCommentsSet_IsInitialised();
    }
    unsafe public static LcRmSelectionSetsCommentsSet GetInstance()
    {
      // The instance is wrapped with Exclusive ownership and no parent, and each call builds a new
      // wrapper around whatever pointer the native side returns.
      return InternalCreator((IntPtr)(LcRmSelectionSetsCommentsSet_GetInstance()), NativeHandleOwnership.Exclusive, null);
    }
    unsafe public void SetNotify(LcRmSelectionSetsFoundCommentNotify notify)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcRmSelectionSetsCommentsSet* this_ = GetNativePtr();
      // A disposed notify object is rejected before any pointer is taken from it; null is allowed
      // and reaches the native call as a null pointer.
      if (notify != null && notify.IsDisposed)
      {
        throw new ArgumentException("Argument 'notify' has been Disposed", "notify");
      }
      global::LcRmSelectionSetsFoundCommentNotify* notify_mptr = null;
      if ((notify != null))
      {
        notify_mptr = (global::LcRmSelectionSetsFoundCommentNotify*)(void*)(NativeHandleImpl.GetHandle(notify));
      }
      LcRmSelectionSetsCommentsSet_SetNotify(this_, notify_mptr);
      // Both wrappers stay reachable until the native call has returned with their raw pointers.
      GC.KeepAlive(notify);
      GC.KeepAlive(this);
    }
    public string CommentOwnerName
    {
      get 
      {
        string val;
        // The value arrives through an out parameter filled by GetCommentOwnerName and is fetched
        // anew on each read.
        GetCommentOwnerName(out val);
        return val;
      }
    }
  }
}
