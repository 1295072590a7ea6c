/*
 * Wraps a native object-manipulation pointer in a managed handle and offers one static query for
 * the current transform. InternalCreator turns a raw pointer into a wrapper through
 * InternalFactory, and GetNativePtr reads the pointer back for internal calls.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
   /// <summary>
   /// Wrapper over the native object-manipulation tools; only the static transform query is
   /// exposed.
   /// </summary>
   public unsafe class LcRmObjectManipulation : NativeHandle
   {
      #region Constructor
      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      protected LcRmObjectManipulation(ref NativeHandleInit init)
         :base(ref init)
      { }
      
      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
      {
         var inst = new LcRmObjectManipulation(ref reserved);

         NativeHandleImpl.GetOwnership(inst);

         return inst;
      }
      #endregion
      #region Properties

      public override bool IsReadOnly =>
     false;


      #endregion

      [EditorBrowsable(EditorBrowsableState.Never)]
      public static LcRmObjectManipulation InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
      {
         var ptr = (global::LcRmObjectManipulation*)handleIn;

         // A null pointer yields null rather than a wrapper, so callers must check the result.
         if (ptr == null)
         {
            return null;
         }

         // The caller's ownership and parent pass unchanged to the factory.
         var init = new NativeHandleInit(ptr, ownership, parent);
         // The cast holds because InternalFactory builds an LcRmObjectManipulation.
         return (LcRmObjectManipulation)InternalFactory(ref init);
      }

      #region Native pointer access for internal use only

      internal global::LcRmObjectManipulation* GetNativePtr()
      {
         var htmp = (global::LcRmObjectManipulation*)NativeHandleImpl.GetHandle(this);
         // Keeps this wrapper reachable until its handle has been read, so it is not collected
         // mid-read.
         GC.KeepAlive(this);
         return htmp;
      }
      #endregion

      public static Transform3D GetCurrentTransform()
      {
         // The native call returns a new transform, which the wrapper takes as owned with no
         // parent, so the managed object owns it.
         var tmp = global::LcRmObjectManipulation.GetCurrentTransform();
         return ((Transform3D)(Transform3D.InternalCreator((IntPtr) tmp, NativeHandleOwnership.Owned, null)));
      }
   }
}
