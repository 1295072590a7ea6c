// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkSelectRowEvent, the document state event that tells a
// takeoff row was chosen elsewhere (its table kind, row id and index); the comments' SelectRowEventWatcher
// hands it to the workbook. The row is the one it was made with.

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTkSelectRowEvent : PelvoTor.clr.LcOpStateEvent
    {
        private readonly LcTkConfigTableEnum m_row_type;
        private readonly long m_row_id;
        private readonly int m_index;

        public unsafe LcTkSelectRowEvent(LcTkConfigTableEnum rowType, long rowId, int index)
            : base(new PelvoTor.clr.NWInit(NativeObjects.New<global::LcOpStateEvent>(), PelvoTor.clr.NWInit.EPtrType.eOWN, null))
        {
            m_row_type = rowType;
            m_row_id = rowId;
            m_index = index;
        }

        public LcTkConfigTableEnum GetRowType() { return m_row_type; }

        public long GetRowId() { return m_row_id; }

        public int GetIndex() { return m_index; }
    }
}
