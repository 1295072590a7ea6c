/*
 * Declares a disposable service contract that exposes the clash document, its test data and
 * display settings. It gathers the operations callers perform on them: viewing and highlighting
 * results, saving and loading result views, editing result fields, and running, clearing,
 * compacting, moving, copying, importing and exporting tests. It also covers sorting and selection
 * filtering. Callers must call Dispose when done, as IDisposable requires.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.DocumentParts;

namespace Autodesk.Pelvotor.Clash
{
  public interface IClashService : IDisposable
  {
    DocumentClash ClashDoc { get; }
    DocumentClashTests TestsData { get; }
    LcClClashDisplaySettings DisplaySettings { get; }

    void ViewCurrentIssue(bool isMouseDown);
    /// <summary>
    /// Named as a pair with EndResultHighlighting; the contract itself does not enforce the order
    /// in which they are called.
    /// </summary>
    void BeginResultHighlighting();
    void EndResultHighlighting();

    void AutoSaveCurrentResultView();
    void ForceSaveCurrentResultView();
    /// <summary>
    /// Unlike the other view methods it returns a bool, so the caller learns the outcome of the
    /// load.
    /// </summary>
    bool LoadCurrentResultView();
    void DeleteCurrentResultView();

    void DeleteAllResultViews();
    void DeleteResultView(SavedItem item);
    bool ViewChangedSinceLoaded();

    SavedItem ResolveGuid(Guid guid);

    void TestsEditResultComments(IClashResult issue, CommentCollection comments);
    void TestsEditDisplayName(SavedItem item, string name);
    void TestsEditResultDescription(IClashResult issue, string desc);
    void TestsEditResultStatus(IClashResult issue, ClashResultStatus status, Assignee currentUser);
    void TestsEditResultPriority(IClashResult issue, ClashPriority.Value priority);
    void TestsEditResultAssignedTo(IClashResult issue, Assignee assignedTo);
    void TestsEditResultApprovedBy(IClashResult issue, Assignee approvedBy);
    void TestsEditResultApprovedTime(IClashResult issue, DateTime approvedTime);

    void TestsRunTest(ClashTest test);
    void TestsRunAllTests();

    bool TestsCanRunTest(ClashTest test);

    void TestsClearResults(ClashTest test);
    void TestsCompactTest(ClashTest test);
    void TestsCompactAllTests();

    /// <summary>
    /// Takes both the old and the new parent and index, so one call can move an item within a group
    /// or between groups.
    /// </summary>
    void TestsMove(GroupItem oldParent, int oldIndex, GroupItem newParent, int newIndex);
    void TestsRemove(GroupItem parent, SavedItem item);
    void TestsRemove(ClashTest test);
    void TestsAddCopy(GroupItem parent, SavedItem item);
    void TestsInsertCopy(GroupItem parent, int index, SavedItem item);
    void TestsEditTestFromCopy(ClashTest oldTest, ClashTest newTest);

    void TestsClear();
    /// <summary>
    /// Changes are passed as a delegate that receives the test, together with a text id naming the
    /// transaction, rather than as new field values.
    /// </summary>
    void TestsEditTest(ClashTest test, Action<ClashTest> update_data, string transactionTextId);
    void AddTest();

    void ImportTests();
    bool CanImportTests();

    void ExportTests();
    bool CanExportTests();

    void FocusOnCurrentClash();

    bool HasModel { get; }
    bool ModelHasGridsAndLevels { get; }
    GridLevel GetGridLevel(IClashResult result);
    GridIntersection GetGridIntersection(IClashResult result);

    TestVMCollection Tests { get; set; }

    void SortResults(ClashResultSortMode column, ClashSortDirection direction);
    void SortTests(ClashTestSortMode sortBy, ClashSortDirection direction);
    bool IsDockPaneActive { get; set; }

    bool IsDockPaneVisible { get; set; }
    bool IsSorting { get; }

    bool IsFilteredBySelection(SavedItem savedItem);
    bool IsSelectionFilteringOn { get; }
    bool IsAnimating { get; }
  }
}
