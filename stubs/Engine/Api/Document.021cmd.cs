// Host API stand-in: the parts of Autodesk.Pelvotor.Api.Document that the command handlers call: its
// current viewpoint, its saved viewpoints and selection sets, whether it holds any model, and the kind
// of its active sheet.
namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        private DocumentCurrentViewpoint m_current_viewpoint;

        public DocumentCurrentViewpoint CurrentViewpoint
        {
            get { return m_current_viewpoint ?? (m_current_viewpoint = new DocumentCurrentViewpoint(this)); }
        }

        private DocumentSavedViewpoints m_saved_viewpoints;
        private DocumentSelectionSets m_selection_sets;

        public DocumentSavedViewpoints SavedViewpoints
        {
            get { return m_saved_viewpoints ?? (m_saved_viewpoints = new DocumentSavedViewpoints(this)); }
        }

        public DocumentSelectionSets SelectionSets
        {
            get { return m_selection_sets ?? (m_selection_sets = new DocumentSelectionSets()); }
        }

        /// <summary>True while no model is loaded.</summary>
        public bool IsClear { get { return Models.Count == 0; } }

        public SheetType ActiveSheetType { get; internal set; }
    }
}
