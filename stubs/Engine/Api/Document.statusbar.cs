// Host API stand-in: the file version of an Autodesk.Pelvotor.Api.Document (the stand-in reads and saves one
// version) and the event that tells its file name changed (opened, saved as, recovered or cleared).
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        public DocumentFileVersion FileVersion
        {
            get { return DocumentFileVersion.LatestVersion; }
        }

        public event EventHandler<EventArgs> FileNameChanged;

        private void OnFileNameChanged()
        {
            FileNameChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
