// Engine stand-in: LcTkConfigManager.GetSelectRowEvent, the state event the takeoff's select-row watcher
// watches (one per configuration manager); the stand-in engine raises none.
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkConfigManager
    {
        private PelvoTor.clr.LcOpStateEvent m_select_row_event;

        public unsafe PelvoTor.clr.LcOpStateEvent GetSelectRowEvent()
        {
            return m_select_row_event ?? (m_select_row_event = new PelvoTor.clr.LcOpStateEvent(new PelvoTor.clr.NWInit(NativeObjects.New<global::LcOpStateEvent>(), PelvoTor.clr.NWInit.EPtrType.eOWN, null)));
        }
    }
}
