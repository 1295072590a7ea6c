// Host API stand-in (Autodesk.Pelvotor.Api.Document, partial): a new comment with an id no other comment
// made by this document holds, its author and the time it was made (UTC).
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        private int m_last_comment_id;

        public Comment CreateCommentWithUniqueId(string body, CommentStatus status, Assignee author)
        {
            return new Comment(body, status)
            {
                Id = ++m_last_comment_id,
                Author = author,
                CreationDate = DateTime.UtcNow,
            };
        }
    }
}

namespace Autodesk.Pelvotor.Api
{
    // The document's sheets as the multi-sheet search works on them (see SheetInfo.Search.cs): which are
    // converted, their information properties, and showing a matching item in another sheet.
    public partial class Document
    {
        private readonly System.Collections.Generic.HashSet<string> m_converted_sheets = new System.Collections.Generic.HashSet<string>();
        private readonly System.Collections.Generic.Dictionary<string, InfoPropertyCategoryCollection> m_sheet_properties =
            new System.Collections.Generic.Dictionary<string, InfoPropertyCategoryCollection>();

        internal bool IsSheetConverted(string sheetId)
        {
            return sheetId != null && (sheetId == DocumentInfo.CurrentSheetId || m_converted_sheets.Contains(sheetId));
        }

        internal InfoPropertyCategoryCollection SheetPropertyCategories(string sheetId)
        {
            InfoPropertyCategoryCollection categories;
            if (!m_sheet_properties.TryGetValue(sheetId ?? string.Empty, out categories))
                m_sheet_properties[sheetId ?? string.Empty] = categories = new InfoPropertyCategoryCollection();
            return categories;
        }

        /// <summary>Converts the sheet for searching; false when the document has no such sheet.</summary>
        public bool TryConvertSheet(string sheetId)
        {
            if (DocumentInfo.IndexOfSheetId(sheetId) < 0)
                return false;
            m_converted_sheets.Add(sheetId);
            return true;
        }

        /// <summary>Makes the sheet current and selects its items that match the item; false when there is no such sheet.</summary>
        public bool ShowMatchingItemInSheet(string sheetId, ModelItem item)
        {
            SheetInfo sheet = DocumentInfo.FindSheet(sheetId);
            if (sheet == null)
                return false;
            TrySetActiveSheet(sheetId);
            CurrentSelection.CopyFrom(System.Linq.Enumerable.ToList(sheet.MatchingItems(this, item)));
            return true;
        }
    }
}
