// Host API stand-in: the playback settings of Autodesk.Pelvotor.Api.SavedViewpointAnimation that the
// viewpoint animation dialog edits (looping, smoothing); what a caller sets is read back.
namespace Autodesk.Pelvotor.Api
{
    public partial class SavedViewpointAnimation
    {
        internal sealed class PlaybackState
        {
            public bool Loops;
            public SavedViewpointAnimationSmoothing Smoothing;
        }

        private unsafe PlaybackState Playback
        {
            get { return NativeObjects.State<PlaybackState>(m_handle.ToPointer()); }
        }

        public bool Loops
        {
            get { return Playback.Loops; }
            set { Playback.Loops = value; }
        }

        public SavedViewpointAnimationSmoothing Smoothing
        {
            get { return Playback.Smoothing; }
            set { Playback.Smoothing = value; }
        }
    }
}
