// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTlSimulationHelperCallbacks, what the engine's
// simulation player tells the simulate tab (time controls to update, the animator's state, a task to
// highlight).
using Autodesk.Pelvotor.Api.Timeliner;

namespace Autodesk.Pelvotor.Api.Interop
{
    public abstract class LcTlSimulationHelperCallbacks
    {
        public virtual void OnUpdateTimeControls()
        {
        }

        public virtual void OnAnimatorStateChanged()
        {
        }

        public virtual void OnHighlightTask(TimelinerTask task)
        {
        }
    }
}
