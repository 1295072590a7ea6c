/*
 * Turns native animation callbacks into managed events and exposes the native selection resolution
 * setting. AnimationListenerImpl overrides OnChange and OnAdd. Each override builds event
 * arguments and invokes its handler only when one is attached. LcRmUtils is a handle wrapper with
 * the same creation and registration pattern as the other interop classes. LcRmUtils also has a
 * static getter that casts the native resolution value to the managed enum.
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
   internal class AnimationListenerImpl : LcRmAnimationListener
   {
      /// <summary>
      /// The animation, key-frame view, its index and the key frame are copied field by field into
      /// AnimationFrameEventArgs for the change handler.
      /// </summary>
      public override void OnChange(SavedViewpointAnimation anim, SavedViewpoint key_frame_view, Int32 key_frame_view_index, PelvoTor.clr.LcOpSavedViewKeyFrame key_frame)
      {
         if (change_handler != null)
         {
            AnimationFrameEventArgs eventArgs = new AnimationFrameEventArgs();
            eventArgs.anim = anim;
            eventArgs.key_frame_view = key_frame_view;
            eventArgs.key_frame_index = key_frame_view_index;
            eventArgs.key_frame = key_frame;

            change_handler(this, eventArgs);
         }
      }
      /// <summary>
      /// Additions carry no data, so subscribers receive a plain EventArgs.
      /// </summary>
      public override void OnAdd()
      {
         if (add_handler != null)
         {
            EventArgs eventArgs = new EventArgs();

            add_handler(this, eventArgs);
         }
      }
   }
}

namespace Autodesk.Pelvotor.Api.Interop
{
   public unsafe partial class LcRmUtils : NativeHandle
   {
      #region Constructor
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected LcRmUtils(ref NativeHandleInit init)
         :base(ref init)
      { }
      
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
      {
         var inst = new LcRmUtils(ref reserved);

         NativeHandleImpl.GetOwnership(inst);

         return inst;
      }
      #endregion
      #region Properties

      public override bool IsReadOnly =>
     false;


      #endregion

      [EditorBrowsable(EditorBrowsableState.Never)]
      public static LcRmUtils InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
      {
         // A zero handle returns null, otherwise a registered LcRmUtils wrapper is built from it.
         var ptr = (global::LcRmUtils*)handleIn;

         if (ptr == null)
         {
            return null;
         }

         var init = new NativeHandleInit(ptr, ownership, parent);
         return (LcRmUtils)InternalFactory(ref init);
      }

      #region Native pointer access for internal use only

      internal global::LcRmUtils* GetNativePtr()
      {
         var htmp = (global::LcRmUtils*)NativeHandleImpl.GetHandle(this);
         GC.KeepAlive(this);
         return htmp;
      }
      #endregion

      /// <summary>
      /// The native result is cast directly to LcRmUtilsResolutionsType with no range check.
      /// </summary>
      public static LcRmUtilsResolutionsType GetSelectionResolution()
      {
return ((LcRmUtilsResolutionsType)( global::LcRmUtils.GetSelectionResolution()));
      }
   }
}
