// Host API stand-in: Autodesk.Pelvotor.Api.SavedItemParts, which parts of a saved item an edit changed.
using System;

namespace Autodesk.Pelvotor.Api
{
    [Flags]
    public enum SavedItemParts
    {
        None = 0,
        DisplayName = 1,
        Comments = 2,
        ApiObject = 4,
        All = 7,
        // An edit of the items' property values (the multi-sheet search, 030).
        PropertyValues = 8,
        // Which sheet of the document is current (the sheet browser, 030).
        CurrentSheetId = 16
    }
}
