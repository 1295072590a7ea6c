// Host API stand-in: Autodesk.Pelvotor.Api.Controls.DocumentControl, the component that owns a document
// for the views placed on a form.
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Controls
{
    public class DocumentControl : Component
    {
        public DocumentControl()
        {
            Document = new Document();
        }

        public Document Document { get; private set; }

        /// <summary>Makes this control's document the host's main document.</summary>
        public void SetAsMainDocument()
        {
            Application.MainDocument = Document;
        }
    }
}
