/*
 * Lets managed code check whether file manipulation is allowed and apply units, or units plus a
 * transform, through static calls that forward to the native LcRmFileManipulation. A wrapper
 * instance is built by InternalCreator. InternalCreator turns a raw pointer into a
 * NativeHandleInit and hands it to InternalFactory, which constructs the object and registers it
 * with NativeHandleImpl. Managed arguments are reduced to native handles right before each native
 * call and kept alive until it returns.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
   public unsafe partial class LcRmFileManipulation : NativeHandle
   {
      #region Constructor
      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      protected LcRmFileManipulation(ref NativeHandleInit init)
         :base(ref init)
      { }
      
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
      {
         // The constructor only forwards the init data to NativeHandle, so the wrapper gets its
         // pointer, ownership and parent from there.
         var inst = new LcRmFileManipulation(ref reserved);

         // The new wrapper is registered with NativeHandleImpl before any caller receives it.
         NativeHandleImpl.GetOwnership(inst);

         return inst;
      }
      #endregion
      #region Properties

      public override bool IsReadOnly =>
     false;


      #endregion

      [EditorBrowsable(EditorBrowsableState.Never)]
      public static LcRmFileManipulation InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
      {
         var ptr = (global::LcRmFileManipulation*)handleIn;

         // A null native pointer yields a null wrapper instead of an object around an empty
         // handle.
         if (ptr == null)
         {
            return null;
         }

         var init = new NativeHandleInit(ptr, ownership, parent);
         return (LcRmFileManipulation)InternalFactory(ref init);
      }

      #region Native pointer access for internal use only

      internal global::LcRmFileManipulation* GetNativePtr()
      {
         var htmp = (global::LcRmFileManipulation*)NativeHandleImpl.GetHandle(this);
         // Keeps this wrapper reachable until the handle has been read, so the garbage collector
         // cannot collect it in the middle of the call.
         GC.KeepAlive(this);
         return htmp;
      }
      #endregion

      public static bool CanEdit()
      {
return global::LcRmFileManipulation.CanEdit();
      }

      public static void ApplyUnits(Units units)
      {
global::LcRmFileManipulation.ApplyUnits(units);
GC.KeepAlive(units);
      }

      public static void ApplyUnitsAndTransform(Units units, Transform3D transform)
      {
         // A null transform is allowed, but a disposed one is rejected before its handle is read.
         if (null != transform && transform.IsDisposed)
         {
            throw new System.ArgumentException("Argument 'transform' has been Disposed", "transform");
         }
         LcLTransform3f* transformPtr = null;
         // When transform is null, transformPtr stays null and the native call receives a null
         // pointer.
         if ((Transform3D)null != transform)
         {
transformPtr = (LcLTransform3f*)NativeHandleImpl.GetHandle(transform);
         }
global::LcRmFileManipulation.ApplyUnitsAndTransform(units, transformPtr);
GC.KeepAlive(units);
// The transform must stay reachable until the native call has finished using its handle.
GC.KeepAlive(transform);
      }
   }
}
