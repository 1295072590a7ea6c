// Engine stand-in: the director side of the engine's state watcher (PelvoTor.clr.LcOpSwigStateWatcher,
// partial): a watcher made on the managed side over a native block of its own, and the virtuals the
// engine calls when a watched part, element or event of the state changes (the engine stand-in changes
// no watched state, so it calls none of them).
namespace PelvoTor.clr
{
    public partial class LcOpSwigStateWatcher
    {
        public unsafe LcOpSwigStateWatcher()
            : base(null)
        {
            nwiInit(NativeObjects.New<global::LcOpSwigStateWatcher>(), NWInit.EPtrType.eOWN, null);
            StateWatchRegistry.Register(this);
        }

        // The native watcher's delete ends its watches.
        public override void wrapper_cleanup(bool queue)
        {
            StateWatchRegistry.Forget(Handle);
            base.wrapper_cleanup(queue);
        }

        public virtual void NotifyElement(LcOpElementClass elData, LcOpPluginEnum.Part undoFlags, LcOpStateAccess access) { }

        public virtual void Notify(LcOpPluginEnum.Part parts, LcOpStateAccess access) { }

        public virtual void NotifyEvent(LcOpStateEvent evnt, LcOpStateAccess access) { }

        public virtual bool TryNotifyDelta(LcOpElementClass elData, LcOpDelta delta, LcOpPluginEnum.Part undoFlags, LcOpStateAccess access) { return false; }
    }
}
