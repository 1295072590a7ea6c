// Host API stand-in: Autodesk.Pelvotor.Api.Document (partial): the document's sheets, one per model, kept
// (with their names) while their models stay, each added or removed with its model told on DocumentInfo.Changed
// (the models reloaded: InternalReload); appending or merging another sheet into the current one
// (the answer only: the stand-in holds no geometry to join).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        private readonly List<SheetInfo> m_sheets = new List<SheetInfo>();
        private bool m_sheets_follow_models;

        /// <summary>The sheets in the order of their models: a model's sheet goes with it, a new model gets one ("sheetN").</summary>
        internal List<SheetInfo> Sheets
        {
            get
            {
                if (!m_sheets_follow_models)
                {
                    m_sheets_follow_models = true;
                    Models.CollectionChanged += OnModelsChanged;
                }
                SyncSheets(false);
                return m_sheets;
            }
        }

        // The models changed: their sheets follow; the same models told again were reloaded (UpdateFiles).
        private void OnModelsChanged(object sender, System.EventArgs e)
        {
            if (!SyncSheets(true))
                DocumentInfo.RaiseChanged(new SavedItemChangedEventArgs(SavedItemChangedAction.InternalReload));
        }

        // Drops the sheets whose models left and adds one for each new model; once the sheets are
        // known, each is told on DocumentInfo.Changed (Remove with its old place, Add with its new one).
        // True when a sheet came or went.
        private bool SyncSheets(bool tell)
        {
            bool changed = false;
            var models = Models.ToList();
            for (int i = m_sheets.Count - 1; i >= 0; i--)
            {
                if (models.Contains(m_sheets[i].Model))
                    continue;
                var gone = m_sheets[i];
                m_sheets.RemoveAt(i);
                changed = true;
                if (tell)
                    DocumentInfo.RaiseChanged(new SavedItemChangedEventArgs(SavedItemChangedAction.Remove) { OldItem = gone, OldIndex = i });
            }
            foreach (var model in models)
            {
                if (m_sheets.Any(s => s.Model == model))
                    continue;
                int n = m_sheets.Count + 1;
                while (m_sheets.Any(s => s.Id == "sheet" + n))
                    n++;
                var sheet = new SheetInfo("sheet" + n) { Model = model, SheetType = model.SheetType };
                sheet.DisplayName = sheet.Id;
                m_sheets.Add(sheet);
                changed = true;
                if (tell)
                    DocumentInfo.RaiseChanged(new SavedItemChangedEventArgs(SavedItemChangedAction.Add) { NewItem = sheet, NewIndex = m_sheets.Count - 1 });
            }
            return changed;
        }

        /// <summary>Appends the sheet into the current one: true when it is another sheet of the document of the current one's kind (the stand-in holds no geometry to join).</summary>
        public bool TryAppendSheet(SheetInfo sheet)
        {
            SheetInfo current = DocumentInfo.CurrentSheet;
            return sheet != null && current != null && sheet != current
                && DocumentInfo.IndexOfSheetId(sheet.Id) >= 0 && sheet.SheetType == current.SheetType;
        }

        /// <summary>Merges the sheet into the current one: the same answer as appending.</summary>
        public bool TryMergeSheet(SheetInfo sheet)
        {
            return TryAppendSheet(sheet);
        }
    }
}
