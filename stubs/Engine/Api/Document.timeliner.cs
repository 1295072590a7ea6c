// Engine stand-in: Autodesk.Pelvotor.Api.Document, the members the TimeLiner uses: its selection sets and
// the undo steps edits are made in.
namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        private DocumentSelectionSets m_selection_sets;

        public DocumentSelectionSets SelectionSets
        {
            get { return m_selection_sets ?? (m_selection_sets = new DocumentSelectionSets()); }
        }

        public Transaction BeginTransaction(string name)
        {
            return new Transaction(this, name);
        }
    }
}
