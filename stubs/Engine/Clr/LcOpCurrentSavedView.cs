// Engine stand-in: PelvoTor.clr.LcOpCurrentSavedView (no file holds it), the saved view the kernel's
// current view was last set from. Setting a saved viewpoint makes the kernel's current view that
// viewpoint (through the host document over the kernel, which tells its listeners); there are no
// animations here, so no current animation.
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public class LcOpCurrentSavedView
    {
        private readonly LcOpState m_state;

        public LcOpCurrentSavedView(LcOpState state)
        {
            m_state = state;
        }

        public SavedItem Get()
        {
            return KernelSide.Of(m_state).CurrentSavedView;
        }

        public SavedItem GetAnim()
        {
            return null;
        }

        public void Set(SavedItem item)
        {
            KernelSide.Of(m_state).CurrentSavedView = item;
            var saved = item as SavedViewpoint;
            if (saved == null)
                return;
            Document document = Application.MainDocument;
            if (document.State.Handle == m_state.Handle)
                document.CurrentViewpoint.CopyFrom(saved.Viewpoint);
            else
                KernelSide.Of(m_state).CurrentView.CopyFrom(saved.Viewpoint);
        }
    }
}
