// Engine stand-in: the files-updated event of a document (PelvoTor.clr.LcOwDocument, partial), as the
// takeoff's model refresh watcher asks for it; the stand-in engine updates no files, so it is never raised.
namespace PelvoTor.clr
{
    public partial class LcOwDocument
    {
        private LcOpUpdateFilesEvent m_update_files_event;

        public unsafe LcOpUpdateFilesEvent GetUpdateFilesEvent()
        {
            return m_update_files_event ?? (m_update_files_event = new LcOpUpdateFilesEvent(new NWInit(NativeObjects.New<global::LcOpUpdateFilesEvent>(), NWInit.EPtrType.eOWN, null)));
        }
    }
}
