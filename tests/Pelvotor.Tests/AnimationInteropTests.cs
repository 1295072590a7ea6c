using System.Runtime.InteropServices;
using Xunit;

namespace Pelvotor.Tests
{
    // Inside the namespace, so that these win over the native structs of the same names.
    using Autodesk.Pelvotor.Api.Interop;
    using PelvoTor.clr;

    public class AnimationInteropTests
    {
        // A key frame as the animation engine captures it (a native key frame at a time).
        private static unsafe LcOpKeyFrame Captured(double time)
        {
            // AllocHGlobal leaves the memory uninitialised, so it is zeroed before the wrapper
            // reads it. The wrapper is given it as eOWN, so the test frees nothing itself.
            var native = (global::LcOpKeyFrame*)Marshal.AllocHGlobal(sizeof(global::LcOpKeyFrame));
            *native = default(global::LcOpKeyFrame);
            var keyframe = new LcOpKeyFrame(new NWInit(native, NWInit.EPtrType.eOWN, null));
            keyframe.SetTime(time);
            return keyframe;
        }

        [Fact]
        public void KeyFramesAddedToAnAnimationAreFoundAtTheirTimesInOrder()
        {
            var anim = new LcAnCameraAnim();
            Assert.True(anim.AddCoreKeyFrame(Captured(2.0), null, 0.01, false));
            // Added out of time order, so the ordered list below must sort them, with 1.0 first.
            Assert.True(anim.AddCoreKeyFrame(Captured(1.0), null, 0.01, false));

            LcAnKeyFrame found = anim.KeyFrameAt(2.0, 0.01);
            Assert.IsType<LcAnCameraKeyFrame>(found);
            Assert.Equal(2.0, found.GetTime());
            // 1.5 is 0.5 from each frame, far beyond the 0.01 tolerance, so nothing is found.
            Assert.Null(anim.KeyFrameAt(1.5, 0.01));

            var ordered = new LcAnKeyFrameVec();
            anim.GetOrderedKeyFrames(ordered);
            Assert.Equal(2, ordered.Size());
            Assert.Equal(1.0, ordered.ItemAt(0).GetTime());
        }

        [Fact]
        public void KeyFrameWithinTheStompToleranceReplacesTheOneThere()
        {
            var anim = new LcAnCameraAnim();
            anim.AddCoreKeyFrame(Captured(2.0), null, 0.01, false);
            // 2.005 lies 0.005 from 2.0, inside the 0.01 tolerance, so it replaces that frame and
            // leaves one frame with the newer time.
            anim.AddCoreKeyFrame(Captured(2.005), null, 0.01, false);

            var ordered = new LcAnKeyFrameVec();
            anim.GetOrderedKeyFrames(ordered);
            Assert.Equal(1, ordered.Size());
            Assert.Equal(2.005, ordered.ItemAt(0).GetTime());
        }
    }
}
