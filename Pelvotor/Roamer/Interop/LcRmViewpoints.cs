/*
 * Forwards viewpoint operations to the native LcRmViewpoints: setting a view's world roll or tilt
 * angle and setting the default viewer for a kernel. Each method first rejects disposed arguments.
 * A Viewpoint counts as disposed through IsDisposed, a kernel through a zero Handle. Each method
 * then converts the remaining managed objects to native pointers, calls native code and keeps
 * every argument alive until that call returns. The same file holds a notifier that raises a
 * managed event when native code reports a found comment on a saved item.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
   public unsafe partial class LcRmViewpoints : NativeHandle
   {
      #region Constructor
      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      protected LcRmViewpoints(ref NativeHandleInit init)
         :base(ref init)
      { }
      
      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
      {
         var inst = new LcRmViewpoints(ref reserved);

         NativeHandleImpl.GetOwnership(inst);

         return inst;
      }
      #endregion
      #region Properties

      public override bool IsReadOnly =>
     false;


      #endregion

      [EditorBrowsable(EditorBrowsableState.Never)]
      public static LcRmViewpoints InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
      {
         // A zero handle yields null, otherwise the pointer is wrapped and registered through
         // InternalFactory.
         var ptr = (global::LcRmViewpoints*)handleIn;

         if (ptr == null)
         {
            return null;
         }

         var init = new NativeHandleInit(ptr, ownership, parent);
         return (LcRmViewpoints)InternalFactory(ref init);
      }

      #region Native pointer access for internal use only

      internal global::LcRmViewpoints* GetNativePtr()
      {
         var htmp = (global::LcRmViewpoints*)NativeHandleImpl.GetHandle(this);
         GC.KeepAlive(this);
         return htmp;
      }
      #endregion

      /// <summary>
      /// Both view and kernel are optional here. A null argument becomes a null pointer in the
      /// native call, and only disposed objects throw.
      /// </summary>
      internal static void SetWorldRollAngle(double roll, Viewpoint view, PelvoTor.clr.LcOpKernelEx kernel)
      {
         if (null != view && view.IsDisposed)
         {
            throw new System.ArgumentException("Argument 'view' has been Disposed", "view");
         }
         // A kernel counts as disposed when its Handle is IntPtr.Zero, because it does not expose
         // IsDisposed the way Viewpoint does.
         if (null != kernel && kernel.Handle == IntPtr.Zero)
         {
            throw new System.ArgumentException("Argument 'kernel' has been Disposed", "kernel");
         }
         LcOpAnonView* viewPtr = null;
         if ((Viewpoint)null != view)
         {
viewPtr = (LcOpAnonView*)NativeHandleImpl.GetHandle(view);
         }
         global::LcOpKernelEx* kernelPtr = null;
         if ((PelvoTor.clr.LcOpKernelEx)null != kernel)
         {
kernelPtr = (global::LcOpKernelEx*)NativeHandleImpl.GetHandle(kernel);
         }
// The double roll is passed by value, while view and kernel go as raw pointers read just above.
global::LcRmViewpoints.SetWorldRollAngle(roll, viewPtr, kernelPtr);
GC.KeepAlive(roll);
GC.KeepAlive(view);
GC.KeepAlive(kernel);
      }

      /// <summary>
      /// Same checks and conversions as SetWorldRollAngle. The parameter named roll is forwarded as
      /// the first argument of the native SetWorldTiltAngle.
      /// </summary>
      internal static void SetWorldTiltAngle(double roll, Viewpoint view, PelvoTor.clr.LcOpKernelEx kernel)
      {
         if (null != view && view.IsDisposed)
         {
            throw new System.ArgumentException("Argument 'view' has been Disposed", "view");
         }
         if (null != kernel && kernel.Handle == IntPtr.Zero)
         {
            throw new System.ArgumentException("Argument 'kernel' has been Disposed", "kernel");
         }
         LcOpAnonView* viewPtr = null;
         if ((Viewpoint)null != view)
         {
viewPtr = (LcOpAnonView*)NativeHandleImpl.GetHandle(view);
         }
         global::LcOpKernelEx* kernelPtr = null;
         if ((PelvoTor.clr.LcOpKernelEx)null != kernel)
         {
kernelPtr = (global::LcOpKernelEx*)NativeHandleImpl.GetHandle(kernel);
         }
global::LcRmViewpoints.SetWorldTiltAngle(roll, viewPtr, kernelPtr);
GC.KeepAlive(roll);
GC.KeepAlive(view);
GC.KeepAlive(kernel);
      }

      /// <summary>
      /// Unlike the angle setters, viewer is required: null throws ArgumentNullException before the
      /// disposed check. Kernel may still be null.
      /// </summary>
      internal static void SetDefaultViewer(Autodesk.Pelvotor.Api.Interop.LcNvViewer viewer, PelvoTor.clr.LcOpKernelEx kernel)
      {
         if ((Autodesk.Pelvotor.Api.Interop.LcNvViewer)null == viewer)
         {
            throw new System.ArgumentNullException("viewer", "Argument 'viewer' is null");
         }
         if (null != viewer && viewer.IsDisposed)
         {
            throw new System.ArgumentException("Argument 'viewer' has been Disposed", "viewer");
         }
         if (null != kernel && kernel.Handle == IntPtr.Zero)
         {
            throw new System.ArgumentException("Argument 'kernel' has been Disposed", "kernel");
         }
         // The viewer handle is read as an untyped pointer and cast to the native viewer type only
         // at the call.
         var viewerPtr = (void *)NativeHandleImpl.GetHandle(viewer);
         global::LcOpKernelEx* kernelPtr = null;
         if ((PelvoTor.clr.LcOpKernelEx)null != kernel)
         {
kernelPtr = (global::LcOpKernelEx*)NativeHandleImpl.GetHandle(kernel);
         }
global::LcRmViewpoints.SetDefaultViewer((global::LcNvViewer*)viewerPtr, kernelPtr);
GC.KeepAlive(viewer);
GC.KeepAlive(kernel);
      }
   }

   /// <summary>
   /// Receives the native found-comment callback and republishes it as a managed event.
   /// </summary>
   internal class SelectionSetsFoundCommentNotify : LcRmSelectionSetsFoundCommentNotify
   {
      #region Methods

      sealed override public void OnFoundComment(SavedItem item, Int32 index)
      {
         // With no subscribers the callback does nothing.
         if (null != m_set_changed_event)
         {
            // Copying the delegate to a local means the null check and the invocation use the same
            // handler list, even if the field changes in between.
            EventHandler<SelectionSetsFoundCommentNotifyEventArgs> handler = m_set_changed_event;
            // The saved item and its index are passed to subscribers unchanged.
            SelectionSetsFoundCommentNotifyEventArgs eventArgs = new SelectionSetsFoundCommentNotifyEventArgs(item, index);
            handler(this, eventArgs);

         }
      }
      #endregion
   }
}
