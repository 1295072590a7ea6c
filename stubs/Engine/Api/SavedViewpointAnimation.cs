// Engine stand-in: the host API's saved viewpoint animation (Autodesk.Pelvotor.Api.SavedViewpointAnimation),
// a group of saved viewpoints (its key frames) played in turn.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class SavedViewpointAnimation : GroupItem
    {
        protected SavedViewpointAnimation(ref NativeHandleInit init) : base(ref init) { }

        private SavedViewpointAnimation(NativeHandleInit init) : base(ref init) { }

        public SavedViewpointAnimation() : this(NewBlock(typeof(SavedViewpointAnimation))) { }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new SavedViewpointAnimation(ref reserved);
        }

        public static new SavedViewpointAnimation InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            return Wrap(handle, ownership, parent, typeof(SavedViewpointAnimation)) as SavedViewpointAnimation;
        }
    }
}
