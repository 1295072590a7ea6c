// Engine stand-in: the kernel's backup calls (PelvoTor.clr.LcOpKernel/LcOwDocument, partial) as the auto-recover
// control makes them, on the host document (the stand-in has one): a progress report begun with its message, a
// backup written, a backup or file loaded, and whether the document was edited since its last backup (the stand-in
// keeps no edit history: an edited document counts as edited since its last backup until it is saved).
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace PelvoTor.clr
{
    public partial class LcOpKernel
    {
        public Progress BeginProgress(LcOpStateProgressEnd end, string message)
        {
            return BeginProgress(end, string.Empty, message);
        }

        public void AutoSaveAs(string file, Progress progress)
        {
            Application.MainDocument.WriteBackup(file);
        }

        public void AutoRecoverFrom(string file, string originalName, Progress progress)
        {
            Application.MainDocument.RecoverFrom(file, originalName);
        }

        public void TryLoadFile(string file, Progress progress)
        {
            Application.MainDocument.TryOpenFile(file);
        }
    }

    public partial class LcOwDocument
    {
        public bool IsModifiedSinceLastAutoSave()
        {
            return Application.MainDocument.IsModified;
        }
    }
}
