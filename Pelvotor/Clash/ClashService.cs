/*
 * Serves as the one service the clash views call to read and edit clash tests, and keeps it in
 * step with the main document by relaying document changes as event aggregator events. The
 * constructor subscribes to grid, unit, global option, model collection and main document events.
 * Those handlers republish state or refresh cached values, and Dispose removes the subscriptions.
 * Edits are forwarded to TestsData, mostly after AutoSaveCurrentResultView stores the current
 * result's view, and several run inside a named document transaction. Highlighting and saved
 * result views go through a highlighter and display settings that are fetched lazily and dropped
 * when the main document changes.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.InteropHelper;
using System;
using System.Reflection;
using Microsoft.Practices.Prism.Events;
using ClashPlugin.Roamer;
using Autodesk.Pelvotor.Api.DocumentParts;

namespace Autodesk.Pelvotor.Clash
{
 public class ClashService : IClashService
 {
  /// <summary>
  /// These ids are looked up in CommandManager, and the import and export commands exist only while
  /// these plugin commands are registered, so CanImportTests and CanExportTests bind to them on
  /// demand.
  /// </summary>
  private const string ImportCommandId = "NativeExportPluginAdaptor_LcOdpClashTestsImportPlugin_Import.Pelvotor";
  private const string ExportCommandId = "NativeExportPluginAdaptor_lcodpclash_Export.Pelvotor";

  /// <summary>
  /// Both command fields stay null until the first successful CanImportTests or CanExportTests
  /// call. One shared delegate is hooked to the CanExecuteChanged of both commands, so Dispose can
  /// unhook that same instance.
  /// </summary>
  private LogicalToggleCommandVM m_import_tests_plugin_command;
  private LogicalToggleCommandVM m_export_tests_plugin_command;
  private EventHandler m_import_export_tests_plugin_command_delegate;

  /// <summary>
  /// These are cached for the current main document. Application_MainDocumentChanged nulls both, so
  /// the next access fetches them again for the new document's state.
  /// </summary>
  private LcClClashResultHighlighter m_highlighter;
  private LcClClashDisplaySettings m_display_settings;
  private IEventAggregator m_event_aggregator;
  private DocumentGrids m_grids;
  private GridSystem m_grid_system;

  /// <summary>
  /// These back IsDockPaneActive and IsDockPaneVisible. They start false, so the first set to true
  /// publishes an event.
  /// </summary>
  private bool m_doc_pane_active;
  private bool m_doc_pane_visible;

  /// <summary>
  /// m_grids is captured here, so grid changes are heard only from the grid collection of the
  /// document that is main at construction time.
  /// </summary>
  public ClashService(IEventAggregator event_aggregator)
  {
   m_event_aggregator = event_aggregator;
   m_grids = Autodesk.Pelvotor.Api.Application.MainDocument.Grids;
   m_grids.Changed += grids_Changed;
   Autodesk.Pelvotor.Api.Application.MainDocumentChanged += Application_MainDocumentChanged;
   Autodesk.Pelvotor.Api.Application.MainDocument.UnitsChanged += MainDocument_UnitsChanged;
   MainDocumentInteropExtensions.GlobalOptionsChanged += MainDocumentInteropExtensions_GlobalOptionsChanged;
   UnitWatcher.UnitsChanged += UnitWatcher_UnitsChanged;
   Autodesk.Pelvotor.Api.Application.MainDocument.Models.CollectionChanged += ModelsCollectionChanged;
   Autodesk.Pelvotor.Api.Application.MainDocument.Models.CollectionChanging += ModelsCollectionChanging;
   // The handler is called once by hand, so HasModel and ModelHasGridsAndLevels are correct for a
   // document that already holds models before any collection event fires.
   ModelsCollectionChanged(this, EventArgs.Empty);
  }

  private void MainDocumentInteropExtensions_GlobalOptionsChanged(object sender, EventArgs e)
  {
   m_event_aggregator.GetEvent<GlobalPropsChanged>().Publish(null);
  }

  private void MainDocument_UnitsChanged(object sender, EventArgs e)
  {
   RefreshUnits();
  }

  private void UnitWatcher_UnitsChanged(object sender, EventArgs e)
  {
   RefreshUnits();
  }

  /// <summary>
  /// Tests must already be set when a unit event arrives, because this loop reads it without a null
  /// check.
  /// </summary>
  private void RefreshUnits()
  {
   foreach (ClashTestVM testVM in Tests)
   {
    testVM.RefreshUnits();
   }
  }

  /// <summary>
  /// This runs before the model set changes. Listeners are first told a load is starting (true),
  /// then the test view models are cleared and deregistered.
  /// </summary>
  private void ModelsCollectionChanging(object sender, EventArgs e)
  {
   m_event_aggregator.GetEvent<ModelLoadedChanging>().Publish(true);
   Tests.ClearAndDeregisterChildren();
  }

  private void ModelsCollectionChanged(object sender, EventArgs e)
  {
   // HasModel is true only when a main document exists, it has a Models collection, and that
   // collection is non-empty. For example, after the last model is removed Count is 0, so false is
   // published below.
   HasModel = (Autodesk.Pelvotor.Api.Application.MainDocument != null && Autodesk.Pelvotor.Api.Application.MainDocument.Models != null) && (Autodesk.Pelvotor.Api.Application.MainDocument.Models.Count > 0);
   UpdateGridSystem();
   m_event_aggregator.GetEvent<ModelLoadedChanged>().Publish(HasModel);
  }

  private void grids_Changed(object sender, EventArgs e)
  {
   UpdateGridSystem();
  }

  /// <summary>
  /// ModelHasGridsAndLevels mirrors whether the grids have an active system. GetGridLevel and
  /// GetGridIntersection return null while there is none.
  /// </summary>
  private void UpdateGridSystem()
  {
   m_grid_system = m_grids.ActiveSystem;
   ModelHasGridsAndLevels = (m_grid_system != null);
  }

  /// <summary>
  /// This only drops the caches. The Highlighter and DisplaySettings getters rebuild them from the
  /// new document on their next use.
  /// </summary>
  private void Application_MainDocumentChanged(object sender, EventArgs e)
  {
   m_highlighter = null;
   m_display_settings = null;
  }

  /// <summary>
  /// Teardown order: test view models are disposed before their collection, and the shared delegate
  /// is unhooked before each command VM is disposed. Document subscriptions are removed only when
  /// the document and its Models collection are present.
  /// </summary>
  public void Dispose()
  {
   m_grids.Changed -= grids_Changed;
   foreach (ClashTestVM test in Tests)
    test.Dispose();
   Tests.Clear();
   Tests.Dispose();

   if (m_export_tests_plugin_command != null)
   {
    m_export_tests_plugin_command.Command.CanExecuteChanged -= m_import_export_tests_plugin_command_delegate;
    m_export_tests_plugin_command.Dispose();
    m_export_tests_plugin_command = null;
   }

   if (m_import_tests_plugin_command != null)
   {
    m_import_tests_plugin_command.Command.CanExecuteChanged -= m_import_export_tests_plugin_command_delegate;
    m_import_tests_plugin_command.Dispose();
    m_import_tests_plugin_command = null;
   }

   MainDocumentInteropExtensions.GlobalOptionsChanged -= MainDocumentInteropExtensions_GlobalOptionsChanged;
   UnitWatcher.UnitsChanged -= UnitWatcher_UnitsChanged;
   if (Autodesk.Pelvotor.Api.Application.MainDocument != null)
   {
    Autodesk.Pelvotor.Api.Application.MainDocument.UnitsChanged -= MainDocument_UnitsChanged;
    if (Autodesk.Pelvotor.Api.Application.MainDocument.Models != null)
    {
     Autodesk.Pelvotor.Api.Application.MainDocument.Models.CollectionChanged -= ModelsCollectionChanged;
     Autodesk.Pelvotor.Api.Application.MainDocument.Models.CollectionChanging -= ModelsCollectionChanging;
    }
   }
   Autodesk.Pelvotor.Api.Application.MainDocumentChanged -= Application_MainDocumentChanged;
  }

  /// <summary>
  /// Returns the level of the grid intersection nearest the result's center. It returns null when
  /// there is no active grid system or no intersection is found.
  /// </summary>
  public GridLevel GetGridLevel(IClashResult result)
  {
   if (m_grid_system == null) return null;

   var intersection = GetGridIntersection(result);
   if (intersection != null)
    return intersection.Level;
   return null;
  }

  public GridIntersection GetGridIntersection(IClashResult result)
  {
   // A null result or a missing grid system gives null instead of a lookup.
   if ((result == null) || (m_grid_system == null)) return null;

   return m_grid_system.ClosestIntersection(result.Center);
  }
  public bool HasModel { get; private set; }
  public bool ModelHasGridsAndLevels { get; private set; }
  public TestVMCollection Tests { get; set; }

  /// <summary>
  /// This is read fresh from the current main document on every access rather than cached.
  /// </summary>
  public virtual DocumentClash ClashDoc
  {
   get { var x = Autodesk.Pelvotor.Api.Application.MainDocument.GetClash(); return x; }
  }

  public virtual DocumentClashTests TestsData
  {
   get { return ClashDoc.TestsData; }
  }

  /// <summary>
  /// The highlighter is created from the main document's state on first use and cached until the
  /// main document changes.
  /// </summary>
  private LcClClashResultHighlighter Highlighter
  {
   get
   {
    if (m_highlighter == null)
     m_highlighter = LcClClashResultHighlighter.GetInstance(Autodesk.Pelvotor.Api.Application.MainDocument.State);
    return m_highlighter;
   }
  }

  public bool IsFilteredBySelection(SavedItem savedItem)
  {
   // This short-circuits: while filtering is off the highlighter is never asked, so no item is
   // reported as filtered out.
   return IsSelectionFilteringOn && Highlighter.IssueFilteredOut(savedItem);
  }

  public bool IsSelectionFilteringOn
  {
   get
   {
    // This is true unless the display settings are missing or their SelectionFiltering is
    // Disabled. Reading Highlighter here creates it if needed.
    if (Highlighter != null && DisplaySettings != null && DisplaySettings.SelectionFiltering != SelectionFilteringMode.Disabled)
     return true;
    return false;
   }
  }

  /// <summary>
  /// Resets the current result's saved viewpoint inside a named transaction, so the change is
  /// committed as a single step.
  /// </summary>
  public void FocusOnCurrentClash()
  {
   var transactionText = ClashDockPane.GetLocalisedString("focus_on_clash_transaction");
   using (var transaction = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transactionText))
   {
    Highlighter.ResetCurrentResultSavedViewpoint();
    transaction.Commit();
   }
  }

  /// <summary>
  /// Maps press and release to the highlighter's button-down and button-up handlers, so one
  /// interaction needs two calls, one with true and one with false.
  /// </summary>
  public void ViewCurrentIssue(bool isMouseDown)
  {
   if (isMouseDown)
    Highlighter.OnVICButtonDown();
   else
    Highlighter.OnVICButtonUp();
  }

  public void BeginResultHighlighting()
  {
   Highlighter.BeginResultHighlighting(ClashCurrentIssue.CurrentTest);
  }

  public void EndResultHighlighting()
  {
   Highlighter.EndResultHighlighting();
  }

  /// <summary>
  /// Saves only when the AutoSave display setting is on. Most edit methods below call this first,
  /// so the view of the result being left is stored before the data changes.
  /// </summary>
  public void AutoSaveCurrentResultView()
  {
   if (DisplaySettings.AutoSave)
    Highlighter.SaveCurrentResultView();
  }

  public void ForceSaveCurrentResultView()
  {
   // Unlike AutoSaveCurrentResultView, this saves whatever the AutoSave setting says.
   Highlighter.SaveCurrentResultView(true, true);
  }

  public bool LoadCurrentResultView()
  {
   return Highlighter.LoadCurrentResultView();
  }

  public void DeleteResultView(SavedItem item)
  {
   Highlighter.DeleteResultView(item, true);
  }

  public void DeleteCurrentResultView()
  {
   Highlighter.DeleteCurrentResultView();
  }

  /// <summary>
  /// Walks two levels: each direct child of the current test, and the children of each child that
  /// is a ClashResultGroup. Deeper nesting is not visited. A current test must be set, because it
  /// is dereferenced directly.
  /// </summary>
  public void DeleteAllResultViews()
  {
   var clash_test = ClashCurrentIssue.CurrentTest;

   foreach (SavedItem child in clash_test.Children)
   {
    DeleteResultView(child);
    var group = child as ClashResultGroup;
    if (group != null)
    {
     foreach (SavedItem grandchild in group.Children)
      DeleteResultView(grandchild);
    }
   }
  }

  public bool ViewChangedSinceLoaded()
  {
   return Highlighter.ViewChangedSinceLoaded();
  }

  /// <summary>
  /// The settings are taken from the highlighter once and cached alongside it. Reading them
  /// therefore also creates the highlighter.
  /// </summary>
  public LcClClashDisplaySettings DisplaySettings
  {
   get
   {
    if (m_display_settings == null)
     m_display_settings = Highlighter.DisplaySettings;
    return m_display_settings;
   }
  }

  public SavedItem ResolveGuid(Guid guid)
  {
   return TestsData.ResolveGuid(guid);
  }

  /// <summary>
  /// Runs the action directly for a single result. For a group result it wraps the action in
  /// Tests.RunOperation, so the edit is handled as one bulk change. A null issue does nothing, not
  /// even the auto-save.
  /// </summary>
  private void DoMaybeBulkPropertyChange(IClashResult issue, Action action)
  {
   if (issue == null)
    return;
   AutoSaveCurrentResultView();
   var savedItem = issue as SavedItem;
   if (savedItem != null && savedItem.IsGroup)
   {
    using (Tests.RunOperation(Tests, true, false))
    {
     action();
    }
   }
   else
    action();
  }

  public void TestsEditResultComments(IClashResult issue, CommentCollection comments)
  {
   DoMaybeBulkPropertyChange(issue, () => TestsData.TestsEditResultComments(issue, comments));
  }

  public void TestsEditDisplayName(SavedItem item, string name)
  {
   AutoSaveCurrentResultView();
   TestsData.TestsEditDisplayName(item, name);
  }

  /// <summary>
  /// Unlike the other result edits, this neither auto-saves the view nor wraps group results in a
  /// bulk operation.
  /// </summary>
  public void TestsEditResultDescription(IClashResult issue, string desc)
  {
   TestsData.TestsEditResultDescription(issue, desc);
  }

  public void TestsEditResultStatus(IClashResult issue, ClashResultStatus status, Assignee current_user)
  {
   DoMaybeBulkPropertyChange(issue, () => TestsData.TestsEditResultStatus(issue, status, current_user));
  }

  public void TestsEditResultPriority(IClashResult issue, ClashPriority.Value priority)
  {
   // The priority enum is passed on as its Int32 value.
   DoMaybeBulkPropertyChange(issue, () => TestsData.TestsEditResultPriority(issue, (Int32)priority));
  }

  public void TestsEditResultAssignedTo(IClashResult issue, Assignee assignedTo)
  {
   DoMaybeBulkPropertyChange(issue, () => TestsData.TestsEditResultAssignedTo(issue, assignedTo));
  }

  public void TestsEditResultApprovedBy(IClashResult issue, Assignee approvedBy)
  {
   DoMaybeBulkPropertyChange(issue, () => TestsData.TestsEditResultApprovedBy(issue, approvedBy));
  }

  public void TestsEditResultApprovedTime(IClashResult issue, DateTime approvedTime)
  {
   DoMaybeBulkPropertyChange(issue, () => TestsData.TestsEditResultApprovedTime(issue, approvedTime));
  }

  public bool TestsCanRunTest(ClashTest test)
  {
   // The runner is fetched for the current document state on each call. Nothing is auto-saved,
   // because nothing changes.
   return LcClClashTestRunner.GetInstance(Autodesk.Pelvotor.Api.Application.MainDocument.State).CanRunTest(test);
  }

  public void TestsRunTest(ClashTest test)
  {
   AutoSaveCurrentResultView();
   TestsData.TestsRunTest(test);
  }

  public void TestsRunAllTests()
  {
   AutoSaveCurrentResultView();
   TestsData.TestsRunAllTests();
  }

  public void TestsClearResults(ClashTest test)
  {
   AutoSaveCurrentResultView();
   TestsData.TestsClearResults(test);
  }

  public void TestsCompactTest(ClashTest test)
  {
   AutoSaveCurrentResultView();
   TestsData.TestsCompactTest(test);
  }

  public void TestsCompactAllTests()
  {
   AutoSaveCurrentResultView();
   TestsData.TestsCompactAllTests();
  }

  public void TestsMove(GroupItem oldParent, int oldIndex, GroupItem newParent, int newIndex)
  {
   AutoSaveCurrentResultView();
   TestsData.TestsMove(oldParent, oldIndex, newParent, newIndex);
  }

  public void TestsRemove(GroupItem parent, SavedItem item)
  {
   AutoSaveCurrentResultView();
   TestsData.TestsRemove(parent, item);
  }

  public void TestsRemove(ClashTest test)
  {
   AutoSaveCurrentResultView();
   TestsData.TestsRemove(test);
  }

  public void TestsAddCopy(GroupItem parent, SavedItem item)
  {
   AutoSaveCurrentResultView();
   TestsData.TestsAddCopy(parent, item);
  }

  public void TestsInsertCopy(GroupItem parent, int index, SavedItem item)
  {
   AutoSaveCurrentResultView();
   TestsData.TestsInsertCopy(parent, index, item);
  }

  public void TestsEditTestFromCopy(ClashTest oldTest, ClashTest newTest)
  {
   AutoSaveCurrentResultView();
   TestsData.TestsEditTestFromCopy(oldTest, newTest);
  }

  public void TestsClear()
  {
   AutoSaveCurrentResultView();
   TestsData.TestsClear();
  }

  /// <summary>
  /// Edits a detached copy. The test is copied without children, update_data changes the copy, and
  /// TestsEditTestFromCopy applies it to the original. The copy's settings are then recorded as
  /// defaults, which AddTest applies to later new tests. All of this commits as one transaction
  /// named by the localised key.
  /// </summary>
  public void TestsEditTest(ClashTest test, Action<ClashTest> update_data, string transactionTextKey)
  {
   var transactionText = ClashDockPane.GetLocalisedString(transactionTextKey);
   using (var transaction = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transactionText))
   {
    AutoSaveCurrentResultView();
    var tmp = (ClashTest)test.CreateCopyWithoutChildren();
    update_data(tmp);
    TestsData.TestsEditTestFromCopy(test, tmp);
    LcClTestDefaultsStore.RecordDefaults(tmp, Autodesk.Pelvotor.Api.Application.MainDocument.State);
    transaction.Commit();
   }
  }

  /// <summary>
  /// Creates a test with the first free numbered name and the recorded defaults, and adds a copy of
  /// it. It then asks for the select tab and publishes AddTestFired with true.
  /// </summary>
  public void AddTest()
  {
   var transactionText = ClashDockPane.GetLocalisedString("add_clash_test_transaction");
   using (Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transactionText))
   {
    AutoSaveCurrentResultView();
    var test = new ClashTest();
    test.DisplayName = GetNewTestName();
    LcClTestDefaultsStore.ApplyDefaults(test, Autodesk.Pelvotor.Api.Application.MainDocument.State);
    TestsData.TestsAddCopy(test);
    m_event_aggregator.GetEvent<ActivateTab>().Publish(typeof(SelectTab));
    m_event_aggregator.GetEvent<AddTestFired>().Publish(true);
   }
  }

  /// <summary>
  /// Formats ii = 1, 2, 3 and so on with the localised format, and returns the first name not used
  /// by any entry in TestsData.Tests. For example, if the names for 1 and 2 exist, the name for 3
  /// is returned.
  /// </summary>
  private String GetNewTestName()
  {
   var currentName = " ";
   var format = ClashDockPane.GetLocalisedString("TestName_Format");
   for (int ii = 1; ii > 0; ++ii)
   {
    currentName = String.Format(format, ii);
    if (!HaveSameNameTest(currentName))
    {
     break;
    }
   }
   return currentName;
  }

  private bool HaveSameNameTest(String name)
  {
   foreach (SavedItem ss in TestsData.Tests)
   {
    // String.Equals on two strings is ordinal, so names that differ only in case count as
    // different.
    if (String.Equals(ss.DisplayName, name))
    {
     return true;
    }
   }
   return false;
  }

  /// <summary>
  /// Compares Tests.Count before and after running the import command. Only growth publishes
  /// AddTestFired, and with false, whereas AddTest publishes true.
  /// </summary>
  public void ImportTests()
  {
   var transactionText = ClashDockPane.GetLocalisedString("import_clash_tests_transaction");
   using (var transaction = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transactionText))
   {
    var count = Tests.Count;
    // The command field is checked before CanImportTests runs, so an earlier CanImportTests call
    // must already have bound it, or the import is skipped.
    if ((m_import_tests_plugin_command != null) && (CanImportTests()))
     CommandHelper.Execute(null, m_import_tests_plugin_command.Command, null, null);
    if (Tests.Count > count)
     m_event_aggregator.GetEvent<AddTestFired>().Publish(false);
    transaction.Commit();
   }
  }

  public bool CanImportTests()
  {
   // Binds the plugin command the first time it is found registered, then hooks the shared
   // delegate. Later calls skip the lookup. The method returns false while the command is
   // unregistered.
   if ((m_import_tests_plugin_command == null) && (CommandManager.FindCommand(ImportCommandId) != null))
   {
    m_import_tests_plugin_command = LogicalCommandVMManager.GetToggleCommand(ImportCommandId);
    if (m_import_tests_plugin_command != null)
    {
     if (m_import_export_tests_plugin_command_delegate == null)
      m_import_export_tests_plugin_command_delegate = (s, args) => AbortOnException.CallAction(ImportExportTestsCanExecuteChanged, s, args);
     m_import_tests_plugin_command.Command.CanExecuteChanged += m_import_export_tests_plugin_command_delegate;
    }
   }     
   return (m_import_tests_plugin_command != null) && CommandHelper.CanExecute(null, m_import_tests_plugin_command.Command, null, null);
  }

  public void ExportTests()
  {
   // As with import, the command must already be bound by an earlier CanExportTests call, or
   // nothing runs.
   if ((m_export_tests_plugin_command != null) && (CanExportTests()))
    CommandHelper.Execute(null, m_export_tests_plugin_command.Command, null, null);
  }

  public bool CanExportTests()
  {
   if ((m_export_tests_plugin_command == null) && (CommandManager.FindCommand(ExportCommandId) != null))
   {
    m_export_tests_plugin_command = LogicalCommandVMManager.GetToggleCommand(ExportCommandId);
    if (m_export_tests_plugin_command != null)
    {
     if (m_import_export_tests_plugin_command_delegate == null)
      m_import_export_tests_plugin_command_delegate = (s, args) => AbortOnException.CallAction(ImportExportTestsCanExecuteChanged, s, args);
     m_export_tests_plugin_command.Command.CanExecuteChanged += m_import_export_tests_plugin_command_delegate;
    }
   }
   return (m_export_tests_plugin_command != null) && CommandHelper.CanExecute(null, m_export_tests_plugin_command.Command, null, null);
  }

  /// <summary>
  /// Either plugin command's CanExecuteChanged ends up here, and it is republished as
  /// ImportExportTestsChanged with false.
  /// </summary>
  private void ImportExportTestsCanExecuteChanged(object sender, EventArgs e)
  {
   m_event_aggregator.GetEvent<ImportExportTestsChanged>().Publish(false);
  }

  public void SortResults(ClashResultSortMode sortBy, ClashSortDirection direction)
  {
   var transactionText = ClashDockPane.GetLocalisedString("sort_clash_results_transaction");
   using (Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transactionText))
   {
    AutoSaveCurrentResultView();
    // The current issue's center is passed with the current test to the sort, or null when no
    // issue is current.
    Point3D center = ClashCurrentIssue.CurrentIssue != null ? ClashCurrentIssue.CurrentIssue.Center : null;
    TestsData.TestsSortResults(ClashCurrentIssue.CurrentTest, sortBy, direction, center);
   }   
  }

  public void SortTests(ClashTestSortMode sortBy, ClashSortDirection direction)
  {
   var transactionText = ClashDockPane.GetLocalisedString("sort_clash_tests_transaction");
   using (Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transactionText))
   {
    AutoSaveCurrentResultView();
    // Nothing is sorted without a current test. IsSorting is true only during the sort call, and
    // afterwards the test that was current before the sort is set current again.
    var clashTest = ClashCurrentIssue.CurrentTest;
    if (clashTest != null)
    {
     IsSorting = true;
     Autodesk.Pelvotor.Api.Application.MainDocument.GetClash().TestsData.TestsSortTests(sortBy, direction);
     IsSorting = false;
     ClashCurrentIssue.CurrentTest = clashTest;
    }
   }  
  }

  public bool IsSorting { get; private set; }

  /// <summary>
  /// DockPaneActivityChange is published only when the value actually changes. Setting the same
  /// value again raises nothing.
  /// </summary>
  public bool IsDockPaneActive
  {
   get { return m_doc_pane_active; }
   set
   {
    if (value != m_doc_pane_active)
    {
     m_doc_pane_active = value;
     m_event_aggregator.GetEvent<DockPaneActivityChange>().Publish(value);
    }
   }
  }

  /// <summary>
  /// Likewise, DockPaneVisibilityChange is published only on an actual change of visibility.
  /// </summary>
  public bool IsDockPaneVisible
  {
   get { return m_doc_pane_visible; }
   set
   {
    if (value != m_doc_pane_visible)
    {
     m_doc_pane_visible = value;
     m_event_aggregator.GetEvent<DockPaneVisibilityChange>().Publish(value);
    }
   }
  }

  public bool IsAnimating
  {
   // This uses the lazy property, so the highlighter is created on demand if it has not been
   // created yet, or after the main document has changed.
   get { return Highlighter.IsAnimating(); }
  }
 }

 /// <summary>
 /// Turns select-tree observer callbacks into .NET events: PostUpdate raises Update, and
 /// GroupResultsByItem raises OnGroupResultsByItem carrying the selection. Either is skipped when
 /// no handler is attached.
 /// </summary>
 public class ClashTabTreeObserver : LcOdpClashSelectTreesObserver
 {
  private SelectTreeBaseVM m_clash_tab_vm;
  private EventHandler m_disposed_watcher;

  /// <summary>
  /// The handler is stored in a field, so the same delegate instance can later be removed from
  /// OnDisposing.
  /// </summary>
  public ClashTabTreeObserver(SelectTreeBaseVM vm)
  {
   m_clash_tab_vm = vm;
   m_disposed_watcher = new EventHandler(vm_OnDisposing);
   m_clash_tab_vm.OnDisposing += m_disposed_watcher;
  }

  public event EventHandler Update;
  public override void PostUpdate()
  {
   if (Update != null)
    Update(this, new EventArgs());
  }

  public event EventHandler OnGroupResultsByItem;
  public override void GroupResultsByItem(ModelItemCollection selection)
  {
   if (OnGroupResultsByItem != null)
    OnGroupResultsByItem(this, new GroupResultsByItemEventArgs(selection));
  }

  /// <summary>
  /// When the view model disposes, the stored delegate is unhooked and both references are cleared,
  /// so the observer no longer holds on to the view model.
  /// </summary>
  private void vm_OnDisposing(object sender, EventArgs e)
  {
   m_clash_tab_vm.OnDisposing -= m_disposed_watcher;
   m_clash_tab_vm = null;
   m_disposed_watcher = null;
  }
 }

 /// <summary>
 /// Carries the model item selection passed to GroupResultsByItem to handlers of
 /// OnGroupResultsByItem.
 /// </summary>
 public class GroupResultsByItemEventArgs : EventArgs
 {
  private ModelItemCollection m_selection;

  public GroupResultsByItemEventArgs(ModelItemCollection selection)
  {
   m_selection = selection;
  }

  public ModelItemCollection Selection
  {
   get { return m_selection; }
  }
 }
}
