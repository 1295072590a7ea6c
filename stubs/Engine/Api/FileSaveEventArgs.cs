// Engine stand-in: Autodesk.Pelvotor.Api.FileSaveEventArgs, a document's save of its file.
using System;

namespace Autodesk.Pelvotor.Api
{
    public class FileSaveEventArgs : EventArgs
    {
        public FileSaveEventArgs(string fileName, bool saveComplete)
        {
            FileName = fileName;
            SaveComplete = saveComplete;
        }

        public string FileName { get; private set; }

        /// <summary>The save went through.</summary>
        public bool SaveComplete { get; private set; }
    }
}
