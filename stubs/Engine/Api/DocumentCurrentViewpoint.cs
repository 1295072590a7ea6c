// Host API stand-in: Autodesk.Pelvotor.Api.DocumentCurrentViewpoint, the document part for the current
// viewpoint: the kernel's current view. CopyFrom changes it (and tells Changed); CreateCopy gives a copy
// to edit.
using System;

namespace Autodesk.Pelvotor.Api
{
    public class DocumentCurrentViewpoint
    {
        private readonly Document m_document;

        internal DocumentCurrentViewpoint(Document document)
        {
            m_document = document;
        }

        public Viewpoint Value
        {
            get { return KernelSide.Of(m_document.State).CurrentView; }
        }

        public Viewpoint CreateCopy()
        {
            return Value.CreateCopy();
        }

        public void CopyFrom(Viewpoint viewpoint)
        {
            Value.CopyFrom(viewpoint);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> Changed;
    }
}
