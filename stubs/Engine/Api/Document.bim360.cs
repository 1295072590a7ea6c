// Host API stand-in: Document.CurrentFileName (the document's file, as FileName) and FileNameChanged,
// raised when the document's file name changes (open, clear, save as: Document.vault.cs).
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        public string CurrentFileName { get { return FileName; } }

        public event EventHandler<EventArgs> FileNameChanged;

        internal void OnFileNameChanged()
        {
            FileNameChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
