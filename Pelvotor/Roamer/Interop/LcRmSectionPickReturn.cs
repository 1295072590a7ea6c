/*
 * Wraps a native section-pick result so managed code can read the viewer and the fragment it
 * refers to. InternalCreator and InternalFactory build and register the wrapper from a raw
 * pointer. Each getter checks the wrapper first, then passes its own native pointer to the native
 * getter. The returned pointer is wrapped as Adopted, with this pick result as its parent.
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
   public unsafe class LcRmSectionPickReturn : NativeHandle
   {
      #region Constructor
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected LcRmSectionPickReturn(ref NativeHandleInit init)
         :base(ref init)
      { }
      
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
      {
         var inst = new LcRmSectionPickReturn(ref reserved);

         NativeHandleImpl.GetOwnership(inst);

         return inst;
      }
      #endregion
      #region Properties

      public override bool IsReadOnly =>
     false;


      #endregion

      [EditorBrowsable(EditorBrowsableState.Never)]
      public static LcRmSectionPickReturn InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
      {
         var ptr = (global::LcRmSectionPickReturn*)handleIn;

         // A null pointer gives a null result rather than a wrapper around nothing.
         if (ptr == null)
         {
            return null;
         }

         var init = new NativeHandleInit(ptr, ownership, parent);
         return (LcRmSectionPickReturn)InternalFactory(ref init);
      }

      #region Native pointer access for internal use only

      internal global::LcRmSectionPickReturn* GetNativePtr()
      {
         var htmp = (global::LcRmSectionPickReturn*)NativeHandleImpl.GetHandle(this);
         GC.KeepAlive(this);
         return htmp;
      }
      #endregion

      public LcOaViewer GetViewer()
      {
         // Runs NativeHandleImpl's checks on this wrapper before GetNativePtr hands its pointer to
         // native code.
         NativeHandleImpl.RuntimeChecks(this, true);
// The native viewer pointer is wrapped with Adopted ownership and this object passed as parent.
return ((LcOaViewer)(LcOaViewer.InternalCreator((IntPtr) global::LcRmSectionPickReturn.GetViewer(GetNativePtr()), NativeHandleOwnership.Adopted, this)));
      }

      public LcOaFragment GetFragment()
      {
         NativeHandleImpl.RuntimeChecks(this, true);
// Same pattern as GetViewer, applied to the fragment pointer.
return ((LcOaFragment)(LcOaFragment.InternalCreator((IntPtr) global::LcRmSectionPickReturn.GetFragment(GetNativePtr()), NativeHandleOwnership.Adopted, this)));
      }
   }
}
