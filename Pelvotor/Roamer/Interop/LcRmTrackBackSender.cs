/*
 * Exposes the native track-back sender as static calls. The calls start it, stop it, report
 * whether it is running and test whether a model item can be tracked back. Only CanTrackBack takes
 * a managed argument. CanTrackBack validates that argument, converts it to a path-link handle and
 * keeps it alive across the native call. The instance plumbing (InternalCreator, InternalFactory,
 * GetNativePtr) follows the same registration pattern as the other wrappers.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
   public unsafe class LcRmTrackBackSender : NativeHandle
   {
      #region Constructor
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected LcRmTrackBackSender(ref NativeHandleInit init)
         :base(ref init)
      { }
      
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
      {
         var inst = new LcRmTrackBackSender(ref reserved);

         NativeHandleImpl.GetOwnership(inst);

         return inst;
      }
      #endregion
      #region Properties

      public override bool IsReadOnly =>
     false;


      #endregion

      [EditorBrowsable(EditorBrowsableState.Never)]
      public static LcRmTrackBackSender InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
      {
         // The raw IntPtr is reinterpreted as the native sender type, and a zero pointer returns
         // null.
         var ptr = (global::LcRmTrackBackSender*)handleIn;

         if (ptr == null)
         {
            return null;
         }

         var init = new NativeHandleInit(ptr, ownership, parent);
         return (LcRmTrackBackSender)InternalFactory(ref init);
      }

      #region Native pointer access for internal use only

      internal global::LcRmTrackBackSender* GetNativePtr()
      {
         var htmp = (global::LcRmTrackBackSender*)NativeHandleImpl.GetHandle(this);
         GC.KeepAlive(this);
         return htmp;
      }
      #endregion


      /// <summary>
      /// Initialise, Terminate and IsInitialised forward directly to native code with no managed
      /// state of their own.
      /// </summary>
      public static void Initialise()
      {
global::LcRmTrackBackSender.Initialise();
      }

      public static void Terminate()
      {
global::LcRmTrackBackSender.Terminate();
      }

      public static bool IsInitialised()
      {
return ((bool)( global::LcRmTrackBackSender.IsInitialised())) ;
      }

      public static bool CanTrackBack(ModelItem path)
      {
         // A null path throws ArgumentNullException, and only a non-null but disposed path reaches
         // the ArgumentException below.
         if ((ModelItem)null == path)
         {
            throw new System.ArgumentNullException("path", "Argument 'path' is null");
         }
         if (null != path && path.IsDisposed)
         {
            throw new System.ArgumentException("Argument 'path' has been Disposed", "path");
         }
         // The model item's handle is passed to native code as an LcOaPathLinkHandle pointer.
         var result = (bool)global::LcRmTrackBackSender.CanTrackBack((LcOaPathLinkHandle*)(IntPtr)NativeHandleImpl.GetHandle(path));
// KeepAlive comes after the native call, so path cannot be collected while its handle is in use.
GC.KeepAlive(path);
return result;
      }
   }
}
