using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
   /// <summary>
   /// The viewpoint calls behind Viewpoints that read from or fill a view against the kernel.
   /// </summary>
   public unsafe partial class LcRmViewpoints
   {
      /// <summary>
      /// Shared by every call below to turn the kernel wrapper into its native pointer.
      /// </summary>
      private static global::LcOpKernelEx* KernelPtr(PelvoTor.clr.LcOpKernelEx kernel)
      {
         return (global::LcOpKernelEx*)NativeHandleImpl.GetHandle(kernel);
      }

      /// <summary>
      /// Fills view from the kernel's current view; source, when given, is the view it replaces.
      /// </summary>
      internal static void Update(SavedViewpoint view, SavedViewpoint source, PelvoTor.clr.LcOpKernelEx kernel)
      {
         // source may be null.
         global::LcRmViewpoints.Update((LcOpSavedItem*)NativeHandleImpl.GetHandle(view), (LcOpSavedItem*)NativeHandleImpl.GetHandle(source), KernelPtr(kernel));
         // KeepAlive holds each wrapper reachable until the native call has returned, so no native
         // object is finalized during the call.
         GC.KeepAlive(view);
         GC.KeepAlive(source);
         GC.KeepAlive(kernel);
      }

      internal static void PrepareForEdit(SavedViewpoint view, PelvoTor.clr.LcOpKernelEx kernel)
      {
         global::LcRmViewpoints.PrepareForEdit((LcOpSavedItem*)NativeHandleImpl.GetHandle(view), KernelPtr(kernel));
         GC.KeepAlive(view);
         GC.KeepAlive(kernel);
      }

      internal static double GetWorldRollAngle(Viewpoint view, PelvoTor.clr.LcOpKernelEx kernel)
      {
         double roll = global::LcRmViewpoints.GetWorldRollAngle((LcOpAnonView*)NativeHandleImpl.GetHandle(view), KernelPtr(kernel));
         GC.KeepAlive(view);
         GC.KeepAlive(kernel);
         return roll;
      }

      internal static double GetWorldTiltAngle(Viewpoint view, PelvoTor.clr.LcOpKernelEx kernel)
      {
         double tilt = global::LcRmViewpoints.GetWorldTiltAngle((LcOpAnonView*)NativeHandleImpl.GetHandle(view), KernelPtr(kernel));
         GC.KeepAlive(view);
         GC.KeepAlive(kernel);
         return tilt;
      }

      internal static double GetAnimDuration(SavedViewpointAnimation anim, PelvoTor.clr.LcOpKernelEx kernel)
      {
         double duration = global::LcRmViewpoints.GetAnimDuration((LcOpSavedItem*)NativeHandleImpl.GetHandle(anim), KernelPtr(kernel));
         GC.KeepAlive(anim);
         GC.KeepAlive(kernel);
         return duration;
      }

      /// <summary>
      /// Divides the animation's duration by scale (the old duration over the new one).
      /// </summary>
      internal static void SetAnimDuration(SavedViewpointAnimation anim, PelvoTor.clr.LcOpKernelEx kernel, double scale)
      {
         // Example: to turn a 10 s animation into a 5 s one, scale is 10 / 5 = 2, and 10 / 2 gives
         // 5.
         global::LcRmViewpoints.SetAnimDuration((LcOpSavedItem*)NativeHandleImpl.GetHandle(anim), KernelPtr(kernel), scale);
         GC.KeepAlive(anim);
         GC.KeepAlive(kernel);
      }

      internal static Autodesk.Pelvotor.Api.Interop.LcNvViewer GetDefaultViewer(PelvoTor.clr.LcOpKernelEx kernel)
      {
         // The viewer is wrapped with NotOwned ownership.
         var viewer = Autodesk.Pelvotor.Api.Interop.LcNvViewer.InternalCreator((IntPtr)global::LcRmViewpoints.GetDefaultViewer(KernelPtr(kernel)), NativeHandleOwnership.NotOwned, null);
         GC.KeepAlive(kernel);
         return viewer;
      }

      internal static void SetCurrentForComments(SavedItem item, PelvoTor.clr.LcOpKernelEx kernel)
      {
         global::LcRmViewpoints.SetCurrentForComments((LcOpSavedItem*)NativeHandleImpl.GetHandle(item), KernelPtr(kernel));
         GC.KeepAlive(item);
         GC.KeepAlive(kernel);
      }
   }
}
