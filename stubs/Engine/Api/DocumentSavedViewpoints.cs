// Host API stand-in: Autodesk.Pelvotor.Api.DocumentSavedViewpoints, the document's saved viewpoints: the
// kernel's saved views folder, the saved viewpoint now current, and Changed when the saved viewpoints
// change.
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentSavedViewpoints
    {
        private readonly Document m_document;

        internal DocumentSavedViewpoints(Document document)
        {
            m_document = document;
        }

        public FolderItem RootItem { get { return KernelSide.Of(m_document.State).SavedViews; } }

        public SavedItem CurrentSavedViewpoint
        {
            get { return KernelSide.Of(m_document.State).CurrentSavedView; }
            set { SetCurrentSavedViewpoint(value); }
        }

        public event EventHandler<SavedItemChangedEventArgs> Changed;

        internal void OnChanged(SavedItemChangedEventArgs e)
        {
            Changed?.Invoke(this, e);
        }
    }
}
