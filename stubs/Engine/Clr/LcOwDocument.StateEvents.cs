// Engine stand-in: PelvoTor.clr.LcOwDocument (partial): the document's state events the properties panel
// watches (an edit begins or ends, the user-defined properties change); one event object each per document.
namespace PelvoTor.clr
{
    public partial class LcOwDocument
    {
        private LcOpStateEvent m_begin_edit_event, m_end_edit_event, m_user_property_event;

        public LcOpStateEvent GetBeginEditEvent() { return m_begin_edit_event ?? (m_begin_edit_event = NewStateEvent()); }
        public LcOpStateEvent GetEndEditEvent() { return m_end_edit_event ?? (m_end_edit_event = NewStateEvent()); }
        public LcOpStateEvent GetUserPropertyEvent() { return m_user_property_event ?? (m_user_property_event = NewStateEvent()); }

        private static unsafe LcOpStateEvent NewStateEvent()
        {
            return new LcOpStateEvent(new NWInit(NativeObjects.New<global::LcOpStateEvent>(), NWInit.EPtrType.eOWN, null));
        }
    }
}
