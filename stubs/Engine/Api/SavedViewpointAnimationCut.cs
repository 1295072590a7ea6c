// Engine stand-in: the host API's cut of a viewpoint animation (Autodesk.Pelvotor.Api.SavedViewpointAnimationCut):
// a saved item in an animation that holds the animation still for its delay (seconds), kept with the
// native item and copied with it.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public class SavedViewpointAnimationCut : SavedItem
    {
        private sealed class CutSide
        {
            public double Delay;
        }

        protected SavedViewpointAnimationCut(ref NativeHandleInit init) : base(ref init) { }

        private SavedViewpointAnimationCut(NativeHandleInit init) : base(ref init) { }

        public SavedViewpointAnimationCut() : this(NewBlock(typeof(SavedViewpointAnimationCut))) { }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new SavedViewpointAnimationCut(ref reserved);
        }

        public static new SavedViewpointAnimationCut InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            return Wrap(handle, ownership, parent, typeof(SavedViewpointAnimationCut)) as SavedViewpointAnimationCut;
        }

        public unsafe double Delay
        {
            get { return SideState<CutSide>.Of(m_handle.ToPointer()).Delay; }
            set { SideState<CutSide>.Of(m_handle.ToPointer()).Delay = value; }
        }

        public override SavedItem CreateCopy()
        {
            var copy = (SavedViewpointAnimationCut)base.CreateCopy();
            copy.Delay = Delay;
            return copy;
        }
    }
}
