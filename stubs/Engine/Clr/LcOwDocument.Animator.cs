// Engine stand-in: what the Animator asks a document for (PelvoTor.clr.LcOwDocument, partial): its file
// load and append events, and its saved viewpoint animation player (one per document), and the current
// viewpoint animation element (PelvoTor.clr.LcOpCurrentAnimationElement, partial): no viewpoint animation
// is current until the engine plays one, which it does not here.
namespace PelvoTor.clr
{
    public partial class LcOwDocument
    {
        private LcOpStateEvent m_append_file_event, m_load_file_event;

        public LcOpStateEvent GetAppendFileEvent() { return m_append_file_event ?? (m_append_file_event = NewStateEvent()); }
        public LcOpStateEvent GetLoadFileEvent() { return m_load_file_event ?? (m_load_file_event = NewStateEvent()); }

        public unsafe LcOpSavedViewAnimationController GetSavedViewAnimationController()
        {
            System.IntPtr player = EngineBag.Get<System.IntPtr>(Handle.ToPointer(), "savedview_player");
            if (player == System.IntPtr.Zero)
                EngineBag.Set(Handle.ToPointer(), "savedview_player", player = (System.IntPtr)NativeObjects.New<global::LcOpSavedViewAnimationController>());
            return new LcOpSavedViewAnimationController(new NWInit(player.ToPointer(), NWInit.EPtrType.eDOES_NOT_OWN, null));
        }
    }

    public partial class LcOpCurrentAnimationElement
    {
        public static unsafe LcOpCurrentAnimationElement Get(LcOpState state)
        {
            if (state == null)
                return null;
            return new LcOpCurrentAnimationElement(new NWInit(SideState<LcOpCurrentAnimationElementSide>.Of(state.Handle.ToPointer()).Element, NWInit.EPtrType.eDOES_NOT_OWN, null));
        }

        public Autodesk.Pelvotor.Api.SavedViewpointAnimation Get() { return null; }
    }

    internal sealed unsafe class LcOpCurrentAnimationElementSide
    {
        public global::LcOpCurrentAnimationElement* Element = NativeObjects.New<global::LcOpCurrentAnimationElement>();
    }

    public partial class LcOpSavedViewAnimation
    {
        public unsafe LcOpSavedViewAnimation()
            : base(new NWInit(NativeObjects.New<global::LcOpSavedViewAnimation>(), NWInit.EPtrType.eDOES_NOT_OWN, null))
        {
        }

        public void SetAnimation(Autodesk.Pelvotor.Api.SavedViewpointAnimation anim, LcOpState state) { }

        public LcOpKeyFrame GetKeyFrame(int index) { return null; }
    }

    public partial class LcOpAnimatorInterface
    {
        public unsafe void SetGUINotify(LcOpSimulationSourceGUINotify notify) { EngineBag.Set(Handle.ToPointer(), "gui_notify", notify); }

        public unsafe void SetCurrentAnimation(Autodesk.Pelvotor.Api.SavedItemReference reference) { EngineBag.Set(Handle.ToPointer(), "current_animation", reference); }
    }
}

namespace PelvoTor.clr
{
    public partial class LcNvCamera
    {
        // Turns the camera to look at the point from where it stands.
        public unsafe void PointAt(Autodesk.Pelvotor.Api.Point3D point)
        {
            var side = CameraSide.Of(Handle.ToPointer());
            var dir = point - side.Position;
            if (dir.Length > 0)
                side.ViewDir = new Autodesk.Pelvotor.Api.UnitVector3D(dir);
        }
    }
}
