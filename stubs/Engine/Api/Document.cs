// Engine stand-in: Autodesk.Pelvotor.Api.Document: its units, models, current selection and current
// comments. Its State is the document's kernel, the PelvoTor.clr document wrapper (036 LcOwDocument)
// over its native document.
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        private PelvoTor.clr.LcOwDocument m_state;

        public Document()
        {
            Models = new DocumentModels();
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

        private Units m_units = Units.Meters;

        /// <summary>The document's linear units (the model's); UnitsChanged tells when they change.</summary>
        public Units Units
        {
            get { return m_units; }
            internal set
            {
                if (m_units == value)
                    return;
                m_units = value;
                UnitsChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        public event System.EventHandler UnitsChanged;

        public DocumentModels Models { get; private set; }
        public Selection CurrentSelection { get; private set; }
        public DocumentCurrentComments CurrentComments { get; private set; }
    }
}
