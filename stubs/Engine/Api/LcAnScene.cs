// Engine stand-in: what the Animator asks of scenes (Autodesk.Pelvotor.Api.Interop.LcAnScene, partial): the
// scene an item belongs to, a scene's length (its last key frame's time) and whether it takes an item type
// (the engine restricts none here); the player of a document's scenes (LcAnPlayer, partial).
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcAnScene
    {
        // The item itself if it is a scene, else the nearest scene above it; null outside any scene.
        public static LcAnScene FindSceneFor(SavedItem item)
        {
            for (SavedItem at = item; at != null; at = at.Parent)
            {
                if (at is LcAnScene scene)
                    return scene;
            }
            return null;
        }

        // An explicit end time, unless ignored, else the last key frame's time.
        public double CalcDuration(bool infinite, bool ignoreExplicitTime = false)
        {
            if (!ignoreExplicitTime && HasEndTime())
                return GetEndTime();
            double end = 0;
            foreach (SavedItem child in Children)
            {
                if (child is LcAnAnimation anim)
                {
                    foreach (SavedItem frame in anim.Children)
                    {
                        if (frame is LcAnKeyFrame key && key.GetTime() > end)
                            end = key.GetTime();
                    }
                }
            }
            return end;
        }

        public bool CanAddType(int type)
        {
            return true;
        }
    }

    public partial class LcAnPlayer
    {
        public unsafe LcAnPlayer(PelvoTor.clr.LcOwDocument document)
          : base(new PelvoTor.clr.NWInit(NativeObjects.New<global::LcAnPlayer>(), PelvoTor.clr.NWInit.EPtrType.eDOES_NOT_OWN, null))
        {
        }
    }
}
