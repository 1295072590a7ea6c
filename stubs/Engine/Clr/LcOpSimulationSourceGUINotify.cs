// Engine stand-in: the director side of the simulation source's GUI notify
// (PelvoTor.clr.LcOpSimulationSourceGUINotify, partial). The Animator derives its watcher from it and sets
// it on the animator interface; the engine calls these virtuals when a simulation highlights a time span
// or switches the player the Animator shows. A notify made on the managed side gets a native block.
namespace PelvoTor.clr
{
    public partial class LcOpSimulationSourceGUINotify
    {
        public unsafe LcOpSimulationSourceGUINotify()
            : base(new NWInit(NativeObjects.New<global::LcOpSimulationSourceGUINotify>(), NWInit.EPtrType.eOWN, null))
        {
        }

        public virtual void HighlightChanged(double start, double end, Autodesk.Pelvotor.Api.SavedItemReference animatorLink, Autodesk.Pelvotor.Api.SavedItemReference animatorItem) { }

        public virtual void SwitchAnimPlayer(LcOpAnimationControllerBase player) { }

        public virtual void RestoreAnimPlayer() { }
    }
}
