// Host API stand-in: Autodesk.Pelvotor.Api.DocumentInfo, what the document holds at its top: one sheet
// per model loaded (the stand-in loads each model as one 3D sheet), and which sheet is current.
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentInfo
    {
        private readonly Document m_document;
        private string m_current_sheet_id;

        /// <summary>Raised when the document's contents are replaced, cleared or saved.</summary>
        public event System.EventHandler<SavedItemChangedEventArgs> Changed;

        internal void RaiseChanged()
        {
            RaiseChanged(new SavedItemChangedEventArgs(SavedItemChangedAction.Reset));
        }

        internal void RaiseChanged(SavedItemChangedEventArgs e)
        {
            Changed?.Invoke(this, e);
        }

        internal DocumentInfo(Document document)
        {
            m_document = document;
        }

        /// <summary>The sheets, in the order the models were loaded.</summary>
        public ReadOnlyCollection<object> Children
        {
            get
            {
                return m_document.Sheets.Cast<object>().ToList().AsReadOnly();
            }
        }

        /// <summary>The current sheet's id: the first sheet's until another is made current.</summary>
        public string CurrentSheetId
        {
            get
            {
                if (m_current_sheet_id != null && IndexOfSheetId(m_current_sheet_id) >= 0)
                    return m_current_sheet_id;
                return Children.Count > 0 ? ((SheetInfo)Children[0]).Id : null;
            }
            internal set { SetCurrentSheetId(value); }
        }

        public int IndexOfSheetId(string id)
        {
            var children = Children;
            for (int i = 0; i < children.Count; i++)
                if (((SheetInfo)children[i]).Id == id)
                    return i;
            return -1;
        }
    }
}
