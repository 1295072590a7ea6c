// The program's own Prism events that no file held, written from their publishers and subscribers:
// a test was edited (payload: its view model, or null for the list), a cell edit should start in the
// named results column, a results column should be sorted.
using Autodesk.Pelvotor.Gui.Common;
using Microsoft.Practices.Prism.Events;

namespace Autodesk.Pelvotor.Clash
{
    public class TestEdited : CompositePresentationEvent<ClashTestVM> { }
    public class StartCellEdit : CompositePresentationEvent<string> { }
    public class SortResultsColumnFired : CompositePresentationEvent<ColumnSortInfo> { }
}
