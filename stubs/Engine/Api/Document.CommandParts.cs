// Host API stand-in: the parts of Autodesk.Pelvotor.Api.Document that the command handlers call: its
// current viewpoint and measurement, its saved viewpoints and selection sets, what it knows about a
// point, its title, its sheets (DocumentInfo) and which is current, its civil alignments and grids,
// its active view, whether it holds any model, and the kind of its active sheet.
namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        private DocumentCurrentViewpoint m_current_viewpoint;

        public DocumentCurrentViewpoint CurrentViewpoint
        {
            get { return m_current_viewpoint ?? (m_current_viewpoint = new DocumentCurrentViewpoint(this)); }
        }

        private DocumentParts.DocumentCurrentMeasurement m_current_measurement;
        private DocumentInfo m_document_info;
        private DocumentCivilAlignments m_alignments;
        private View m_active_view;
        private DocumentGrids m_grids;
        private DocumentSavedViewpoints m_saved_viewpoints;

        public DocumentSavedViewpoints SavedViewpoints
        {
            get { return m_saved_viewpoints ?? (m_saved_viewpoints = new DocumentSavedViewpoints(this)); }
        }

        public DocumentParts.DocumentCurrentMeasurement CurrentMeasurement
        {
            get { return m_current_measurement ?? (m_current_measurement = new DocumentParts.DocumentCurrentMeasurement(this)); }
        }

        /// <summary>What the document knows about a point (the properties of the item there): no geometry is loaded, so nothing.</summary>
        public System.Collections.Generic.IEnumerable<PointInfo> GetPointInfo(Point3D point)
        {
            return new PointInfo[0];
        }

        /// <summary>The document's title (its file's name): the stand-in reads no files, so none.</summary>
        public string Title { get { return string.Empty; } }


        public DocumentCivilAlignments Alignments
        {
            get { return m_alignments ?? (m_alignments = new DocumentCivilAlignments()); }
        }

        public DocumentGrids Grids
        {
            get { return m_grids ?? (m_grids = new DocumentGrids()); }
        }

        /// <summary>The view the document is shown in.</summary>
        public View ActiveView
        {
            get { return m_active_view ?? (m_active_view = new View { Document = this }); }
        }

        public DocumentInfo DocumentInfo
        {
            get { return m_document_info ?? (m_document_info = new DocumentInfo(this)); }
        }

        /// <summary>Makes the sheet with the id current; false when the document has no such sheet.</summary>
        public bool TrySetActiveSheet(string sheetId)
        {
            if (DocumentInfo.IndexOfSheetId(sheetId) < 0)
                return false;
            bool change = sheetId != DocumentInfo.CurrentSheetId;
            if (change) ActiveSheetChanging?.Invoke(this, System.EventArgs.Empty);
            DocumentInfo.CurrentSheetId = sheetId;
            if (change) ActiveSheetChanged?.Invoke(this, System.EventArgs.Empty);
            return true;
        }

        public SheetType ActiveSheetType { get { return ActiveSheet.SheetType; } }
    }
}
