using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
   /// <summary>
   /// Managed side of a native animation listener: the native observer (LcRmAnimationObserver)
   /// calls OnChange when a key frame changes and OnAdd when an animation is added. Subclasses
   /// relay these to the handlers held here.
   /// </summary>
   public abstract class LcRmAnimationListener : NativeHandle
   {
      internal EventHandler<AnimationFrameEventArgs> change_handler;
      internal EventHandler<EventArgs> add_handler;

      protected unsafe LcRmAnimationListener()
         : this(new NativeHandleInit(NativeMethods.LcRmAnimationListener_New(), NativeHandleOwnership.Owned, null))
      { }

      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      protected LcRmAnimationListener(ref NativeHandleInit init)
         : base(ref init)
      { }

      private LcRmAnimationListener(NativeHandleInit init)
         : base(ref init)
      { }

      public abstract void OnChange(SavedViewpointAnimation anim, SavedViewpoint key_frame_view, Int32 key_frame_view_index, PelvoTor.clr.LcOpSavedViewKeyFrame key_frame);

      public abstract void OnAdd();
   }
}
