// Host API stand-in: what the auto-recover control reads of Autodesk.Pelvotor.Api.Document: the event before a save (the stand-in's SaveFile raises only FileSaved), and a
// backup: written as a copy of the document's file (else its first model's) without renaming the document, and
// recovered by opening the backup as the file it was made from.
using System;
using System.IO;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        public event EventHandler<FileSaveEventArgs> FileSaving;

        internal void WriteBackup(string fileName)
        {
            string source = !string.IsNullOrEmpty(m_file_name) ? m_file_name : Models.Count > 0 ? Models[0].FileName : null;
            if (source != null && File.Exists(source))
                File.Copy(source, fileName, true);
            else
                File.WriteAllBytes(fileName, new byte[0]);
        }

        internal bool RecoverFrom(string backupFileName, string originalFileName)
        {
            if (!TryOpenFile(backupFileName))
                return false;
            m_file_name = originalFileName ?? string.Empty;
            OnFileNameChanged();
            IsModified = true;
            return true;
        }
    }
}
