/*
 * Declares the UI-side state of the clash UI: column and text filters, filtering stats, the
 * current issue and test, selected items, the current user and a lock. It also holds a slot for a
 * results provider whose GetResults signature it repeats.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Utilities;
using Lockable = Autodesk.Pelvotor.Gui.Utilities.Lockable;

namespace Autodesk.Pelvotor.Clash
{
  public interface IUIService
  {
    string ColumnFilterDisplayString { get; set; }
    string FilterDisplayString { get; }

    bool IsFilteredOut(IClashResult item);
    bool IsFilteredOut(ClashIssueVM item);
    bool IsFiltering { get; }
    void SetCurrentFilteringStats(int totalCount, int filteredCount);
    ClashIssueVM CurrentIssue { get; }
    void RetryChangedEvents();
    GridTreeSelectionCollection SelectedItems { get; }
    void SetCurrentIssue(ClashIssueVM issue);
    ClashTestVM CurrentTest {get; set;}
    Lockable APIDisconnectionLock { get; }
    int GetSelectionIndex();
    /// <summary>
    /// Pairs with GetSelectionIndex: an index obtained from it can be passed back to pick the
    /// current issue, which is also returned.
    /// </summary>
    ClashIssueVM SetCurrentIssueUsingIndex(int selectionIndex);
    Assignee CurrentUsername { get; }
    void SetResultsProvider(IResultsProvider r);
    bool GetResults(LcClashReportResultSelector results);
  }
}
