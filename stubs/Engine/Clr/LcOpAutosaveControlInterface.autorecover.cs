// Engine stand-in: the director side of the engine's autosave control (PelvoTor.clr.LcOpAutosaveControlInterface,
// partial). The GUI derives its auto-recover control from it and registers it (LcOpAutoSave.SetHandler); the
// engine's TryBeginDisableAutosave/TryEndDisableAutosave/TryRequestAutosave reach the registered handler's virtuals.
namespace PelvoTor.clr
{
    public partial class LcOpAutosaveControlInterface
    {
        public unsafe LcOpAutosaveControlInterface()
            : base(null)
        {
            nwiInit(NativeObjects.New<global::LcOpAutosaveControlInterface>(), NWInit.EPtrType.eOWN, null);
        }

        public virtual void BeginDisableAutosave() { }

        public virtual void EndDisableAutosave() { }

        public virtual void RequestAutosave() { }
    }
}
