// Engine stand-in: an animation player's transport (PelvoTor.clr.LcOpAnimationControllerBase, partial) as the
// Animator drives it: play, reverse play, pause, stop, step and wind, its position in seconds and the
// OnUpdate* queries (enabled; checked through the ref flag). No clock runs here: the position moves only
// when set, stepped or wound. Its engine (GetEngine) finds an animation for a saved item path and captures
// a key frame at the player's position (PelvoTor.clr.LcOpAnimationEngine, partial).
namespace PelvoTor.clr
{
    internal sealed class PlayerSide
    {
        public bool Active;
        public int Direction;   // 1 playing, -1 playing backwards, 0 paused or stopped
        public double Position;
        public double End;
        public double Step = 1.0;
    }

    public partial class LcOpAnimationControllerBase
    {
        private unsafe PlayerSide Side { get { return SideState<PlayerSide>.Of(Handle.ToPointer()); } }

        public bool IsActive() { return Side.Active; }
        public void OnPlay() { Side.Active = true; Side.Direction = 1; }
        public void OnReversePlay() { Side.Active = true; Side.Direction = -1; }
        public void OnPause() { Side.Direction = 0; }
        public void OnStop() { Side.Active = false; Side.Direction = 0; Side.Position = 0; }
        public void OnStepBack() { SetPosition(System.Math.Max(0, Side.Position - Side.Step)); }
        public void OnStepForward() { SetPosition(Side.Position + Side.Step); }
        public void OnWindToStart() { SetPosition(0); }
        public void OnWindToEnd() { SetPosition(Side.End); }

        public bool OnUpdatePlay(ref bool on) { on = Side.Direction > 0; return true; }
        public bool OnUpdateReversePlay(ref bool on) { on = Side.Direction < 0; return true; }
        public bool OnUpdatePause(ref bool on) { on = Side.Active && Side.Direction == 0; return Side.Direction != 0; }
        public bool OnUpdateStop() { return Side.Active; }
        public bool OnUpdateStepBack() { return Side.Position > 0; }
        public bool OnUpdateStepForward() { return true; }
        public bool OnUpdateWindToStart() { return Side.Position > 0; }
        public bool OnUpdateWindToEnd() { return true; }

        public double GetPosition() { return Side.Position; }

        public void SetPosition(double position)
        {
            Side.Active = true;
            Side.Position = position;
            if (position > Side.End)
                Side.End = position;
        }

        public unsafe LcOpAnimationEngine GetEngine()
        {
            void* engine = EngineBag.Get<System.IntPtr>(Handle.ToPointer(), "engine").ToPointer();
            if (engine == null)
            {
                engine = NativeObjects.New<global::LcOpAnimationEngine>();
                EngineBag.Set(Handle.ToPointer(), "engine", (System.IntPtr)engine);
                SideState<EngineSide>.Of(engine).Player = Side;
            }
            return new LcOpAnimationEngine(new NWInit(engine, NWInit.EPtrType.eDOES_NOT_OWN, null));
        }
    }

    internal sealed class EngineSide
    {
        public PlayerSide Player = new PlayerSide();
    }

    public partial class LcOpAnimationEngine
    {
        // The animation at a saved item path: the engine's own animation object for it.
        public unsafe LcOpAnimation FindAnimation(LcUInt32Vector path)
        {
            return path == null ? null : new LcOpAnimation(new NWInit(NativeObjects.New<global::LcOpAnimation>(), NWInit.EPtrType.eDOES_NOT_OWN, null));
        }

        // A key frame of the animation at the player's position (interpolated from the one before), with
        // the transform and colour the edit bars put on the document's edited items.
        public unsafe LcOpKeyFrame CaptureKeyFrame(LcOpAnimation animation, LcOpAnimationKeyFrameContext context)
        {
            if (animation == null)
                return null;
            var frame = NativeObjects.New<global::LcOpKeyFrame>();
            frame->m_tick = SideState<EngineSide>.Of(Handle.ToPointer()).Player.Position;
            frame->m_interpolate = 1;
            void* state = Autodesk.Pelvotor.Api.Application.MainDocument.State.Handle.ToPointer();
            EngineBag.Set(frame, "edit_transform", EngineBag.Get<Autodesk.Pelvotor.Api.Transform3D>(state, "temp_transform"));
            EngineBag.Set(frame, "edit_color", EngineBag.Get<Autodesk.Pelvotor.Api.Color>(state, "temp_color"));
            return new LcOpKeyFrame(new NWInit(frame, NWInit.EPtrType.eDOES_NOT_OWN, null));
        }
    }

    public partial class LcOpAnimationKeyFrameContext
    {
        public unsafe void SetToolTransform(Autodesk.Pelvotor.Api.Transform3D transform)
        {
            EngineBag.Set(Handle.ToPointer(), "tool_transform", transform);
        }
    }
}
