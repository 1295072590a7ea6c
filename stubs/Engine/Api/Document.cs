// Engine stand-in: Autodesk.Pelvotor.Api.Document: its models, current selection and current
// comments. Its State is the document's kernel, the PelvoTor.clr document wrapper (036 LcOwDocument)
// over its native document.
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public class Document
    {
        private PelvoTor.clr.LcOwDocument m_state;

        public Document()
        {
            Models = new ObservableCollection<object>();
            CurrentSelection = new Selection();
            CurrentComments = new DocumentCurrentComments();
        }

        public PelvoTor.clr.LcOwDocument State
        {
            get
            {
                if (m_state == null)
                    m_state = new PelvoTor.clr.LcOwDocument();
                return m_state;
            }
            set { m_state = value; }
        }

        public ObservableCollection<object> Models { get; private set; }
        public Selection CurrentSelection { get; private set; }
        public DocumentCurrentComments CurrentComments { get; private set; }
    }
}
