/*
 * Backs the clash tests panel: it keeps the test grid's column order, widths and visibility in
 * step with TestGridOptions, exposes the commands that add, rename, delete, compact, reset and run
 * tests, and routes the current test through UIService. SetColumns must be given the grid's
 * columns before the other column methods run, and DisposeManaged writes the layout back to the
 * options. Each command is made through AddCommand, and the aggregator events re-query their
 * CanExecute state whenever the test list, a test or the current test changes. The file also
 * declares two event types and a comparer that orders tests by priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.ColumnChooser;
using Autodesk.Pelvotor.Gui.Interface;
using ICommand = System.Windows.Input.ICommand;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Roamer.UI;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;

namespace Autodesk.Pelvotor.Clash
{
  public class TestsVM : ClashBaseVM
  {
	/// <summary>
	/// The grid's live column collection. It stays null until SetColumns runs; only
	/// RebuildCurrentDisplayColumns guards against that.
	/// </summary>
	Syncfusion.UI.Xaml.Grid.Columns m_display_columns = null;
	/// <summary>
	/// Keyed by column MappingName. An override's IsVisible replaces the column's own IsHidden when
	/// saving and when filling the column chooser.
	/// </summary>
	Dictionary<string, ColumnVisOverride> m_column_vis_overrides = null;

	/// <summary>
	/// Non-null only while the grouping dialog is open; IsGroupingOpen reports exactly this.
	/// </summary>
	ClashGrouping m_grouping_dlg = null;
	/// <summary>
	/// Created on first use and reused each time the dialog reopens; disposed in DisposeManaged.
	/// </summary>
	GroupingOptionsVM m_grouping_vm = null;

	public void SetColumns(Syncfusion.UI.Xaml.Grid.Columns display_columns)
	{
	  m_display_columns = display_columns;

	  InitColumns();
	}

	/// <summary>
	/// Discards the stored layout, then rebuilds the columns from the defaults.
	/// </summary>
	public void ResetColumns()
	{
	  TestGridOptions.ResetToDefaults();
	  InitColumns();
	}

	void InitColumns()
	{
	  // A load fails on duplicate stored positions or when there is no TestName column; defaults
	  // are then restored and loaded again, and that second result is not checked.
	  if(!LoadColumnsFromOptions())
	  {
		TestGridOptions.ResetToDefaults();
		LoadColumnsFromOptions();
	  }

	  // ToDictionary keys each override by its Key, so two overrides for the same column would
	  // throw here.
	  m_column_vis_overrides = (new List<ColumnVisOverride>() {
		new TestsColumnVisOverride("DefaultAssignee", () => VersionFeatures.IsEnabled(Feature.ClashTestDefaultAssignee)),
		new TestsColumnVisOverride("Priority", () => VersionFeatures.IsEnabled(Feature.ClashTestDefaultAssignee))
	  }).ToDictionary((ColumnVisOverride o) => { return o.Key; });

	  RebuildCurrentDisplayColumns();
	}

	void SaveColumnPreferences()
	{
	  // Positions are saved 1-based in grid order, so the third column is stored with position 3.
	  for(int i = 0; i < m_display_columns.Count; ++i)
	  {
		Syncfusion.UI.Xaml.Grid.GridColumn column = m_display_columns[i];
		bool is_visible = !column.IsHidden;

		// The override's IsVisible is saved instead of IsHidden, because
		// RebuildCurrentDisplayColumns hides invalid overridden columns and that forced state
		// would otherwise be written as the user's choice.
		if(m_column_vis_overrides.ContainsKey(column.MappingName))
		  is_visible = m_column_vis_overrides[column.MappingName].IsVisible;

		TestGridOptions.SetColumnState(column.MappingName, column.Width, i + 1, is_visible);
	  }
	}

	void RebuildCurrentDisplayColumns()
	{
	  // Allows ModelLoadedChanged to arrive before SetColumns without touching a missing grid.
	  if(m_display_columns == null) return;

	  foreach(var column_vis_override in m_column_vis_overrides.Values)
	  {
		// An invalid override hides its column whatever its IsVisible says.
		if(column_vis_override.GetIsValid())
		  m_display_columns[column_vis_override.Key].IsHidden = !column_vis_override.IsVisible;
		else
		  m_display_columns[column_vis_override.Key].IsHidden = true;
	  }
	}

	/// <summary>
	/// Applies each column's stored width and visibility, orders the columns by stored position and
	/// writes that order back to the grid. It returns false when the positions cannot give a valid
	/// order.
	/// </summary>
	bool LoadColumnsFromOptions()
	{
	  Syncfusion.UI.Xaml.Grid.Columns columns = m_display_columns;
	  SortedDictionary<int, Syncfusion.UI.Xaml.Grid.GridColumn> test_column_pos_mapping = new SortedDictionary<int, Syncfusion.UI.Xaml.Grid.GridColumn>();

	  foreach(Syncfusion.UI.Xaml.Grid.GridColumn column in columns)
	  {
		string column_name = column.MappingName;

		column.Width = TestGridOptions.GetColumnWidth(column_name);
		column.IsHidden = !TestGridOptions.GetColumnVisible(column_name);

		int column_pos = TestGridOptions.GetColumnPosition(column_name);
		try
		{
		  // SortedDictionary.Add throws on a duplicate key, so two columns with the same stored
		  // position fail the load. The widths and visibility already applied to earlier columns
		  // stay in place.
		  test_column_pos_mapping.Add(column_pos, column);
		}
		catch
		{
		  return false;
		}
	  }

	  // Needs at least one column, since First throws on an empty mapping.
	  Syncfusion.UI.Xaml.Grid.GridColumn first_col = test_column_pos_mapping.First().Value;
	  //  Test name column is special and always come first - e.g. you can never reposition the Test name column
	  if(first_col.MappingName != "TestName")
	  {
		KeyValuePair<int, Syncfusion.UI.Xaml.Grid.GridColumn> test_name_col =
		  test_column_pos_mapping.Where(c => c.Value.MappingName == "TestName")
		  .FirstOrDefault();

		if(test_name_col.Value == null)
		  return false;

		test_column_pos_mapping.Remove(test_name_col.Key);
		// TestName gets a key one below the smallest remaining key so it sorts first. For example,
		// {1:A, 2:TestName, 3:B} becomes {0:TestName, 1:A, 3:B}.
		int new_test_name_col_key = test_column_pos_mapping.First().Key - 1;
		test_column_pos_mapping.Add(new_test_name_col_key, test_name_col.Value);
	  }

	  IList<Syncfusion.UI.Xaml.Grid.GridColumn> reorded_columns = test_column_pos_mapping.Values.ToList();
	  for(int i = 0; i < reorded_columns.Count; ++i)
	  {
		// Sorted keys may have gaps, but the grid is filled densely from index 0 in key order.
		m_display_columns[i] = reorded_columns[i];
	  }

	  return true;
	}

	System.Collections.Generic.List<Column> GetColumnList()
	{
	  var list = new System.Collections.Generic.List<Column>();

	  //  Iterate over all columns except Test name as we don't want the user to be able to hide this column
	  var columns_to_iterate = m_display_columns.Skip(1);
	  foreach(Syncfusion.UI.Xaml.Grid.GridColumn col in columns_to_iterate)
	  {
		bool is_visible = !col.IsHidden;
		bool is_disabled = false;

		ColumnVisOverride column_vis_override = null;
		// An overridden column takes its visibility from the override, and an invalid override
		// shows the entry as disabled in the chooser.
		if(m_column_vis_overrides.TryGetValue(col.MappingName, out column_vis_override))
		{
		  is_visible = column_vis_override.IsVisible;
		  is_disabled = !column_vis_override.GetIsValid();
		}

		list.Add(new Column(col.MappingName, col.HeaderText, is_visible, is_disabled));
	  }

	  return list;
	}

	public void CustomizeColumns()
	{
	  // The unlock at the end happens only when this call set the lock, so a lock held by someone
	  // else stays in place.
	  bool was_lock_set = NWForm.ApplicationMainWnd.LockAutoHideWindow(ClashDockPane.PluginId);

	  // Names of the customize columns button objects in the language XML file....
	  IList<string> buttonLocalizableIds = new[]
	  {
		  "dlg_Clash_Results_ColumnChooser_MoveUp_Btn",
		  "dlg_Clash_Results_ColumnChooser_MoveDown_Btn",
		  "dlg_Clash_Results_ColumnChooser_ShowAll_Btn",
		  "dlg_Clash_Results_ColumnChooser_HideAll_Btn",
		  "dlg_Clash_Results_ColumnChooser_OK_Btn",
		  "dlg_Clash_Results_ColumnChooser_Cancel_Btn"
	  };

	  ColumnChooserDialogVM dialog = new ColumnChooserDialogVM(GetColumnList(), buttonLocalizableIds, null, true, true);
	  bool? res = ColumnChooserDialogVM.ShowDialog(dialog, dialog, ClashDockPane.GetLocalisedString("clash_column_chooser_title"), "dlg_Clash_Results_ColumnChooser", true);
	  // Column order and visibility change only when the dialog returns true.
	  if(res == true)
	  {
		//  Make list of new display column names and hide / show column
		var new_order_column_names = dialog.Columns.ToList().Select(col =>
		{
		  // Columns are returned in the dialog's order. First throws if the dialog returns an id
		  // that is not in the grid.
		  Syncfusion.UI.Xaml.Grid.GridColumn column = m_display_columns.First((x) => x.MappingName == col.Id);
		  if(m_column_vis_overrides.ContainsKey(column.MappingName))
		  {
			// For an overridden column only the override is updated; RebuildCurrentDisplayColumns
			// then turns that into IsHidden.
			m_column_vis_overrides[column.MappingName].IsVisible = col.Visible;
		  }
		  else
		  {
			column.IsHidden = !col.Visible;
		  }
		  return column;
		}).ToList();

		//  Iterate over all columns except Test name as we don't want the test name to be managed by the user.
		for(int i = 0; i < new_order_column_names.Count; ++i)
		{
		  // Written from index 1 because the chooser list left out TestName, which keeps index 0.
		  m_display_columns[i + 1] = new_order_column_names[i];
		}

		RebuildCurrentDisplayColumns();
	  }

	  if(was_lock_set)
		NWForm.ApplicationMainWnd.UnlockAutoHideWindow(ClashDockPane.PluginId);
	}

	public bool IsGroupingOpen
	{
	  get
	  {
		return m_grouping_dlg != null;
	  }
	}

	/// <summary>
	/// Holds every command made by AddCommand, so UpdateCommands can refresh them all.
	/// </summary>
	private readonly List<DelegateCommand<object>> m_commands = new List<DelegateCommand<object>>();
	public TestsVM(IEventAggregator event_aggregator, IClashService clash_service, IUIService uiService) :
	  base(clash_service, uiService, "TestsVM")
	{
	  Aggregator = event_aggregator;

	  // These subscriptions keep command enablement, the selection and the column visibility in
	  // step with service-side changes.
	  Aggregator.GetEvent<TestsListChanged>().Subscribe((x) => { UpdateCommands(); });
	  Aggregator.GetEvent<TestEdited>().Subscribe((x) => { UpdateCommands(); });
	  Aggregator.GetEvent<AddTestFired>().Subscribe(TestAdded);
	  Aggregator.GetEvent<CurrentTestChanged>().Subscribe((x) => { CurrentTestChanged(); });
	  // Re-applies the overrides so each column's hidden state follows its current GetIsValid
	  // result.
	  Aggregator.GetEvent<ModelLoadedChanged>().Subscribe((x) => { RebuildCurrentDisplayColumns(); });

	  UpdateAllTestsCommand = AddCommand(RunTests, HasAnyNonCompleteTests);
	  AddTestCommand = AddCommand(AddTest, () => { return Service.HasModel; });
	  RenameTestCommand = AddCommand(RenameTest, HasCurrentTest);
	  DeleteTestCommand = AddCommand(DeleteTest, HasCurrentTest);
	  DeleteAllTestsCommand = AddCommand(DeleteAllTests, HasAnyTests);
	  CompactAllTestsCommand = AddCommand(CompactAllTests, HasAnyTests);
	  ResetAllTestsCommand = AddCommand(ResetAllTests, HasAnyTests);
	  SetDefaultAssigneeCommand = AddCommand(SetDefaultAssignee, HasCurrentTest);
	  // Enabled only when there is a current test whose default assignee is assigned; a null test
	  // or assignee yields false.
	  ClearDefaultAssigneeCommand = AddCommand(ClearDefaultAssignee, () => HasAnyTests() && (CurrentTest?.DefaultAssignee?.Assigned ?? false));
	  OpenGroupingCommand = AddCommand(OpenGrouping, HasAnyTests);
	}

	IEventAggregator Aggregator { get; set; }

	void CurrentTestChanged()
	{
	  OnPropertyChanged(() => CurrentTest);
	  UpdateCommands();
	}

	public ICommand AddTestCommand { get; private set; }

	public ICommand RenameTestCommand { get; private set; }

	public ICommand DeleteTestCommand { get; private set; }

	public ICommand CompactAllTestsCommand { get; private set; }

	public ICommand DeleteAllTestsCommand { get; private set; }

	public ICommand ResetAllTestsCommand { get; private set; }

	public ICommand UpdateAllTestsCommand { get; private set; }

	public ICommand SortTestsAscendingCommand { get; private set; }

	public ICommand SortTestsDescendingCommand { get; private set; }

    public ICommand SortTestsCommand { get; private set; }

	public ICommand SetDefaultAssigneeCommand { get; private set; }

	public ICommand ClearDefaultAssigneeCommand { get; private set; }

	public ICommand OpenGroupingCommand { get; private set; }

	/// <summary>
	/// Each read builds a new command from ClashTestUtility.
	/// </summary>
	public ICommand ImportClashTestsCommand { get { return ClashTestUtility.ImportTestsCommand(Service, Aggregator); } }
	public ICommand ExportClashTestsCommand { get { return ClashTestUtility.ExportTestsCommand(Service, Aggregator); } }

	ICommand AddCommand(Action run, Func<bool> canRun)
	{
	  // The command parameter is ignored; both delegates only wrap the parameterless functions.
	  var command = new DelegateCommand<object>((x) => { run(); }, (x) => { return canRun(); });
	  m_commands.Add(command);
	  return command;
	}

	void UpdateCommands()
	{
	  m_commands.ForEach((x) => x.RaiseCanExecuteChanged());
	}

	bool m_data_grid_enabled = true;

	public bool DataGridEnabled
	{
	  get
	  {
		return m_data_grid_enabled;
	  }
	  // Only a change of state acts; assigning the current value does nothing.
	  set
	  {
		//  In order to update the UI upon the new selection from the TreeViewMode the API needs
		//  to be reconnected temporarily. These block it from doing so.
		if(value && !DataGridEnabled)
		{
		  m_data_grid_enabled = true;

		  OnPropertyChanged(() => CurrentTest);

		  UIService.APIDisconnectionLock.ReleaseLock();

		  // After re-enabling, the first test is selected if none is current and the service has
		  // tests.
		  if(CurrentTest == null && Service.Tests.Count > 0)
		  {
			CurrentTest = Service.Tests[0];
		  }

		  OnPropertyChanged(() => DataGridEnabled);
		}
		else if(!value && DataGridEnabled)
		{
		  // The lock is taken before the field changes, so the API is already disconnected when
		  // handlers see the change.
		  UIService.APIDisconnectionLock.AcquireLock();

		  // The field turns false before the change notification is raised, so handlers read the
		  // new value during it.
		  m_data_grid_enabled = false;

		  OnPropertyChanged(() => DataGridEnabled);
		}
	  }
	}

	public ClashTestVM CurrentTest
	{
	  get
	  {
		return UIService.CurrentTest;
	  }
	  set
	  {
		// Reassigning the same test does nothing. Otherwise an EndCellEdit for "Name" is published
		// before the switch, so an edit in progress ends before the selection changes.
		if(value != UIService.CurrentTest)
		{
		  // Stop any cell editing
		  Aggregator.GetEvent<EndCellEdit>().Publish("Name");

		  UIService.CurrentTest = value;
		}
	  }
	}

	void AddTest()
	{
	  Service.AddTest();
	}

	/// <summary>
	/// A new test is taken to be the last one in Service.Tests; it is selected and its name edit
	/// starts at once. For any other add, the first test is selected only when nothing is current.
	/// </summary>
	void TestAdded(bool isNew)
	{
	  if(isNew)
	  {
		CurrentTest = Service.Tests.Last();

		RenameTest();
	  }
	  else if(CurrentTest == null)
	  {
		CurrentTest = Service.Tests.First();
	  }
	}

	void RenameTest()
	{
	  Aggregator.GetEvent<StartCurrentTestNameEdit>().Publish(CurrentTest);
	}

	bool HasCurrentTest()
	{
	  return CurrentTest != null;
	}

	bool UserConfirmation(string message, string title)
	{
	  // Returns true only for Yes; No or closing the box counts as a refusal.
	  return (NWMessageBox.Show(message, title, DialogButtons.YesNo, NWMessageBox.Icon.Warning) == NWDialogResult.Yes);
	}

	void DeleteTest()
	{
	  // Needs a current test; the command is enabled only while HasCurrentTest is true.
	  if(!UserConfirmation(PelvoTor.clr.LcUResource.FindString("Clash_Plugin_Confirm_Delete_Item"), PelvoTor.clr.LcUResource.FindString("Clash_Plugin_Confirm_Delete_Item_Caption")))
		return;

	  // The disconnection lock is held for the removal and its transaction, and released when the
	  // using block ends.
	  using(UIService.APIDisconnectionLock.Lock())
	  {
		string transaction_name = ClashDockPane.GetLocalisedString("delete_clash_test_transaction");

		using(Transaction trans = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_name))
		{
		  Service.TestsRemove(CurrentTest.ApiTest);
		  trans.Commit();
		}
	  }
	  // Runs after the removal so commands that depend on the test list or the current test are
	  // re-queried.
	  UpdateCommands();
	}

	void DeleteAllTests()
	{
	  if(!UserConfirmation(PelvoTor.clr.LcUResource.FindString("Clash_Plugin_Confirm_Delete_All"), PelvoTor.clr.LcUResource.FindString("Clash_Plugin_Confirm_Delete_All_Caption")))
		return;

	  string transaction_name = ClashDockPane.GetLocalisedString("delete_all_clash_tests_transaction");

	  using(Transaction trans = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_name))
	  {
		Service.TestsClear();
		trans.Commit();
	  }
	}

	void CompactAllTests()
	{
	  if(!UserConfirmation(PelvoTor.clr.LcUResource.FindString("Clash_Plugin_Confirm_Compact_All"), PelvoTor.clr.LcUResource.FindString("Clash_Plugin_Confirm_Compact_All_Caption")))
		return;

	  string transaction_name = ClashDockPane.GetLocalisedString("compact_all_clash_tests_transaction");
	  // The RunOperation scope encloses the transaction, so the transaction is disposed first and
	  // the scope after it.
	  using(var disposable_group = Service.Tests.RunOperation(Service.Tests, true, true))
	  {
		using(Transaction trans = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_name))
		{
		  Service.TestsCompactAllTests();
		  trans.Commit();
		}
	  }
	}

	void SetDefaultAssignee()
	{
	  // The dialog edits a separate AssigneeVM; the test's default assignee changes only when the
	  // dialog returns true.
	  AssigneeVM assignee_vm = new AssigneeVM(CurrentTest.DefaultAssignee);

	  var dialog = new DefaultAssigneeDialog
	  {
		DataContext = assignee_vm
	  };

	  bool? result = DialogHelper.ShowModal(dialog, ClashDockPane.RootVisual);
	  if(result == true)
		CurrentTest.DefaultAssignee = assignee_vm.Assignee;
	}

	void ClearDefaultAssignee()
	{
	  CurrentTest.DefaultAssignee = null;
	}

	/// <summary>
	/// Toggles the grouping dialog: it closes the dialog if open, otherwise opens it. The Closed
	/// handler also clears the field and raises the notification, so closing by any route keeps
	/// IsGroupingOpen right.
	/// </summary>
	void OpenGrouping()
	{
	  // if grouping dialog is already open then this acts like a toggle
	  if(m_grouping_dlg != null)
	  {
		m_grouping_dlg.Close();
		m_grouping_dlg = null;
	  }
	  else
	  {
		if(m_grouping_vm == null)
		{
		  m_grouping_vm = new GroupingOptionsVM(Service);
		}

		m_grouping_dlg = new ClashGrouping(m_grouping_vm);
		m_grouping_dlg.Closed += (_s, _e) => { m_grouping_dlg = null; OnPropertyChanged(nameof(IsGroupingOpen)); };
		DialogHelper.ShowModal(m_grouping_dlg);
	  }

	  OnPropertyChanged(nameof(IsGroupingOpen));
	}

	bool HasAnyTests()
	{
	  return Service.Tests.Any();
	}

	bool HasAnyNonCompleteTests()
	{
	  // Any test whose status is not Ok enables the run-all command.
	  return Service.Tests.Any(x => x.Status.Value != ClashTestStatus.Ok);
	}

	void ResetAllTests()
	{
	  if(!UserConfirmation(PelvoTor.clr.LcUResource.FindString("Clash_Plugin_Confirm_Reset_All"), PelvoTor.clr.LcUResource.FindString("Clash_Plugin_Confirm_Reset_All_Caption")))
		return;

	  // Iterates the document's API test data cast to ClashTest, not the view models in
	  // Service.Tests.
	  var objectsToIterateOver = Autodesk.Pelvotor.Api.Clash.DocumentExtensions.GetClash(Autodesk.Pelvotor.Api.Application.MainDocument).TestsData.Tests.Cast<ClashTest>();

	  string transaction_name = ClashDockPane.GetLocalisedString("reset_all_tests_transaction");

	  using(var disposable_group = Service.Tests.RunOperation(Service.Tests, true, true))
	  {
		using(Transaction trans = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_name))
		{
		  foreach(var test in objectsToIterateOver)
		  {
			Service.TestsClearResults(test);
		  }
		  trans.Commit();
		}
	  }
	}

	void RunTests()
	{
	  // The suppress lock encloses the operation scope and the transaction for the whole run.
	  using(Service.Tests.SuppressTestsResetLock.Lock())
	  {
		string transaction_name = ClashDockPane.GetLocalisedString("run_all_tests_transaction");
		using(var disposable_group = Service.Tests.RunOperation(Service.Tests, true, true))
		{
		  using(Transaction trans = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_name))
		  {
			Service.TestsRunAllTests();
			trans.Commit();
		  }
		}
	  }
	}

	/// <summary>
	/// Closes an open dialog and disposes the grouping VM, then saves the column layout before the
	/// base cleanup.
	/// </summary>
	protected override void DisposeManaged()
	{
	  if(m_grouping_dlg != null)
	  {
		m_grouping_dlg.Close();
	  }
	  if(m_grouping_vm != null)
	  {
		m_grouping_vm.Dispose();
		m_grouping_vm = null;
	  }
	  SaveColumnPreferences();
	  base.DisposeManaged();
	}
  }

	// events

	public class TestIgnoreRulesChanged : CompositePresentationEvent<ClashTestVM> { }

	/// <summary>
	/// Published with the test view models, and its subscribers refresh the commands' enablement.
	/// </summary>
	public class TestsListChanged : CompositePresentationEvent<IEnumerable<ClashTestVM>> { }

	/// <summary>
	/// Priority zero is mapped to int.MaxValue so it sorts last in ascending order. For example,
	/// priorities 0, 2, 1 sort as 1, 2, 0. Objects that are not both ClashTestVM are compared by
	/// their ToString text.
	/// </summary>
	class PriorityTestComparer : IComparer<object>
	{
		public int Compare(object x, object y)
		{
			if (x is ClashTestVM testx && y is ClashTestVM testy)
			{
				int priorityx = (int)testx.Priority.Value;
				int priorityy = (int)testy.Priority.Value;

				// priority zero should come last in ascending order
				if (priorityx == 0)
				{
					priorityx = int.MaxValue;
				}

				if (priorityy == 0)
				{
					priorityy = int.MaxValue;
				}

				return priorityx.CompareTo(priorityy);
			}

			return x.ToString().CompareTo(y.ToString());
		}
	}
}
