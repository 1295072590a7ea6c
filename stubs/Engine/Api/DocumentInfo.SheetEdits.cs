// Host API stand-in: Autodesk.Pelvotor.Api.DocumentInfo (partial), the document's top as a saved item, as the
// sheet browser (030) edits it: a sheet found by id, renamed, removed (with its model), and the current sheet
// made another; each tells Changed (Change with the edited part; a removal as Document.Sheets.cs tells it).
namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentInfo : SavedItem
    {
        public SheetInfo FindSheet(string id)
        {
            int index = IndexOfSheetId(id);
            return index < 0 ? null : (SheetInfo)Children[index];
        }

        private void SetCurrentSheetId(string id)
        {
            string old = CurrentSheetId;
            m_current_sheet_id = id;
            if (old == CurrentSheetId)
                return;
            var before = new DocumentInfo(m_document) { m_current_sheet_id = old };
            RaiseChanged(new SavedItemChangedEventArgs(SavedItemChangedAction.Change) { OldItem = before, NewItem = this, EditedParts = SavedItemParts.CurrentSheetId });
        }

        public void EditDisplayName(SavedItem item, string name)
        {
            var sheet = item as SheetInfo;
            int index = sheet == null ? -1 : IndexOfSheetId(sheet.Id);
            if (index < 0)
                return;
            sheet = FindSheet(sheet.Id);
            sheet.DisplayName = name;
            RaiseChanged(new SavedItemChangedEventArgs(SavedItemChangedAction.Change) { OldItem = sheet, NewItem = sheet, OldIndex = index, NewIndex = index, EditedParts = SavedItemParts.DisplayName });
        }

        /// <summary>Removes the sheet and its model from the document; false when the document has no such sheet.</summary>
        public bool Remove(SavedItem item)
        {
            var sheet = item as SheetInfo;
            sheet = sheet == null ? null : FindSheet(sheet.Id);
            if (sheet == null)
                return false;
            // The sheet goes with its model (the document tells Remove, Document.Sheets.cs).
            return m_document.Models.Remove(sheet.Model);
        }
    }
}
