using System;
using System.Linq;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Roamer.UI;
using NWDialogResult = Autodesk.Pelvotor.Gui.Interface.NWDialogResult;
using Grid = Syncfusion.UI.Xaml.Grid;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Roamer.UI
{
    using LcUResource = PelvoTor.clr.LcUResource;
	public partial class FindItems : UserControl, IDisposable
	{
		// *******************************************************************
		// Static interface.

		// This pattern allows us to have a static list of commands, but keep them as type RoutedCommand rather than Command.
		// The problem with using type Command is that it defaults to sending 'sender' as 'Window', whereas we want it to be 'FindItems'.
		public static RoutedCommand FindFirst = MakeCommand("FindFirst");
		public static RoutedCommand FindNext = MakeCommand("FindNext");
		public static RoutedCommand FindAll = MakeCommand("FindAll");
		public static RoutedCommand InsertBelow = MakeCommand("InsertBelow");
		public static RoutedCommand Duplicate = MakeCommand("Duplicate");
		public static RoutedCommand DeleteCondition = MakeCommand("DeleteCondition");
		public static RoutedCommand DeleteAll = MakeCommand("DeleteAll");


		// *******************************************************************
		// Implementation.

		public FindItems()
		{
			// Workaround: we must not create the viewmodel until the controls are actually visible.
			// Therefore we hook a notification for IsVisibleChanged and create it at that event.
			IsVisibleChanged += FindItems_IsVisibleChanged;

			InitializeComponent();
			m_grid_row_sizing_options = new Grid.GridRowSizingOptions();
			u_grid.GridColumnSizer = new CustomColumnSizer(this, u_grid);
			u_grid.QueryRowHeight += Grid_QueryRowHeight;
			u_grid.QueryUnBoundRow += Grid_QueryUnBoundRow;
			u_grid.QueryCoveredRange += Grid_QueryCoveredRange;

			// Condition changes go through EventDeduplication before reaching ConditionChanged, so
			// a burst of edits should not relayout the grid once per edit.
			m_condition_changed_event = new EventDeduplication();
			m_condition_changed_event.Action += ConditionChanged;
		}


		// Called when the IsVisible property of the control changes.
		// This creates the viewmodel when the control becomes visible, and destroys it when the control is hidden.
		private void FindItems_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (IsVisible)
			{
				// IsVisibleChanged can fire more than once while shown; this guard stops a second
				// view model and duplicate command bindings from being created.
				if (m_vm == null)
				{
					m_vm = new FindItemsVM();
					DataContext = m_vm;
					// The handler is attached after DataContext is set, so the grid is already
					// bound when the collection starts raising changes.
					m_vm.Conditions.CollectionChanged += ConditionsChanged;

					// Bind commands.
					CommandBindings.Add(new CommandBinding(FindFirst, m_vm.FindFirst, m_vm.CanFind));
					CommandBindings.Add(new CommandBinding(FindNext, m_vm.FindNext, m_vm.CanFind));
					CommandBindings.Add(new CommandBinding(FindAll, m_vm.FindAll, m_vm.CanFind));
					CommandBindings.Add(new CommandBinding(InsertBelow, DoInsertBelow));
					CommandBindings.Add(new CommandBinding(Duplicate, DoDuplicate));
					CommandBindings.Add(new CommandBinding(DeleteCondition, DoDeleteCondition));
					CommandBindings.Add(new CommandBinding(DeleteAll, DoDeleteAll));
				}
			}
			else
			{
				// Hiding drops the bindings and disposes the view model, and showing again builds
				// a fresh one with new bindings, so conditions do not survive a hide.
				CommandBindings.Clear();
				DataContext = null;
				m_vm.Dispose();
				m_vm = null;
			}
		}


		// Called when the grid requests the height of a row.
		void Grid_QueryRowHeight(object sender, Grid.QueryRowHeightEventArgs e)
		{
			// It appears that each row has two height selectors: IsDefault and Height.
			// IsDefault means that the row will grow to the height of its contents; Height is then ignored.
			// !IsDefault means that height will be used.
			// According to the Syncfusion docu, "AutoFitRows" sets IsDefault. Sadly it recalculates all the row heights, which is quite ruinous for performance.
			// Instead, we calculate the row height and set it ourselves.
			double calc_height;
			// Only rows taller than the 24 pixel default are overridden, so short rows keep the
			// grid's own sizing and are not measured twice.
			if (u_grid.GridColumnSizer.GetAutoRowHeight(e.RowIndex, m_grid_row_sizing_options, out calc_height, canSkipSizingRow: false)
				&& calc_height > 24 /* Default row height. */)
			{
				e.Height = calc_height;
				e.Handled = true;
			}
		}


		// Called when the grid requests an unbound row (the 'Add Condition' row), in order to fill it.
		void Grid_QueryUnBoundRow(object sender, Grid.GridUnBoundRowEventsArgs e)
		{
			if (e.UnBoundAction == Grid.UnBoundActions.QueryData)
			{
				// The unbound row shows the 'Add condition' hyperlink template; the value is a
				// placeholder object because the template reads no data.
				e.CellTemplate = Resources["AddConditionRow"] as DataTemplate;
				e.CellType = "UnBoundTemplateColumn";
				e.Value = new object();
				e.Handled = true;
			}
		}


		// Called when the grid requests a covered range for a cell.
		// This pattern causes the unbound row to fill the grid view width.
		void Grid_QueryCoveredRange(object sender, Grid.GridQueryCoveredRangeEventArgs e)
		{
			// The unbound 'Add condition' row sits below every condition, so any row index past
			// the condition count is that row; with 3 conditions it is row 4, since row 0 is the
			// header.
			if (m_vm != null && e.RowColumnIndex.RowIndex > m_vm.Conditions.Count)
			{
				// Covers columns 0 to 6 of this one row so the template spans the grid width; this
				// assumes no more than seven columns.
				e.Range = new Grid.CoveredCellInfo(0, 6, e.RowColumnIndex.RowIndex, e.RowColumnIndex.RowIndex);
				e.Handled = true;
			}
		}


		// Called when the collection of conditions is changed.
		// We want to know when to recalculate the row heights, whenever a condition is changed.
		// The best we can do, is to listen for the property changed events for the list (for instance when an item is added or deleted),
		// and also separately add/remove handlers to listen for individual condition changes.
		void ConditionsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
			{
				// Each added condition gets a handler and each removed one loses it, so only
				// conditions in the list can trigger a relayout.
				foreach (var k in e.NewItems.Cast<FindConditionVM>())
					k.ObjectChanged += m_condition_changed_event.Trigger;
			}
			if (e.OldItems != null)
			{
				foreach (var k in e.OldItems.Cast<FindConditionVM>())
					k.ObjectChanged -= m_condition_changed_event.Trigger;
			}
		}


		// Called when any condition is changed.
		// We want to know when to recalculate the row heights, whenever a condition is changed.
		// The best we can do, is to listen for the property changed events for the list (for instance when an item is added or deleted),
		// and also separately add/remove handlers to listen for individual condition changes.
		void ConditionChanged(object sender, EventArgs e)
		{
			// The sizer reset and refresh run under the view model's update lock, so the relayout
			// happens as one batch.
			using (m_vm.TakeUpdateLock())
			{
				u_grid.GridColumnSizer.ResetAutoCalculationforAllColumns();
				u_grid.GridColumnSizer.Refresh();
			}
		}


		// *******************************************************************
		// Command handlers.

		// Called when the user clicks the 'Add condition' line. Driven via XAML.
		void AddCondition(object sender, RoutedEventArgs e)
		{
			m_vm.Conditions.Add(new FindConditionVM());
			e.Handled = true;
		}


		// Called when the user requests to insert a line. Driven via XAML.
		void DoInsertBelow(object sender, ExecutedRoutedEventArgs e)
		{
			var condition = e.Parameter as FindConditionVM;
			int index = m_vm.Conditions.IndexOf(condition);
			// A parameter that is not a condition in the list gives -1, and the command then does
			// nothing.
			if (index >= 0)
			{
				// At the last index, inserting below is the same as appending, so it reuses the
				// add path, which also marks the event handled.
				if (index != m_vm.Conditions.Count - 1)
					m_vm.Conditions.Insert(index + 1, new FindConditionVM());
				else
					AddCondition(sender, e);
			}
		}


		// Called when the user requests to duplicate a line. Driven via XAML.
		void DoDuplicate(object sender, ExecutedRoutedEventArgs e)
		{
			var condition = e.Parameter as FindConditionVM;
			// The copy is appended at the end of the list, not placed below the source row.
			m_vm.Conditions.Add(new FindConditionVM(condition));
			e.Handled = true;
		}


		// Shows a modal dialog asking the user 'Are you sure?'.
		static bool IsUserSure(string message, string title)
		{
			var result = NWMessageBox.Show(message, title, Gui.Interface.DialogButtons.YesNo, NWMessageBox.Icon.Question);
			return result == NWDialogResult.Yes;
		}


		// Called when the user requests to delete a line. Driven via XAML.
		void DoDeleteCondition(object sender, ExecutedRoutedEventArgs e)
		{
			// Nothing is removed unless the user answers Yes.
			if (!IsUserSure(LcUResource.FindString("RoamerUI_UIStrings_FindItemsDeleteOneBody"), LcUResource.FindString("RoamerUI_UIStrings_FindItemsDeleteOneTitle")))
				return;

			var condition = e.Parameter as FindConditionVM;
			m_vm.Conditions.Remove(condition);
		}


		// Called when the user requests to delete all lines. Driven via XAML.
		void DoDeleteAll(object sender, ExecutedRoutedEventArgs e)
		{
			if (!IsUserSure(LcUResource.FindString("RoamerUI_UIStrings_FindItemsDeleteAllBody"), LcUResource.FindString("RoamerUI_UIStrings_FindItemsDeleteAllTitle")))
				return;

			// Clear raises a reset, which carries no OldItems, so handlers on the cleared
			// conditions are not detached here.
			m_vm.Conditions.Clear();
		}


		// This simply separates the routed command declaration from the routed command implementation.
		static RoutedCommand MakeCommand(string cmdName) => new RoutedCommand(cmdName, typeof(FindItems));


		// *******************************************************************
		// Data.
		private FindItemsVM m_vm;
		private EventDeduplication m_condition_changed_event;
		private Grid.GridRowSizingOptions m_grid_row_sizing_options;

		// *******************************************************************
		// Disposable.

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					((IDisposable)u_selection_tree)?.Dispose();
				}
				disposedValue = true;
			}
		}


		void System.IDisposable.Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
		private bool disposedValue;
	}

	// The column sizer is subclassed so that we can compute extra information, to avoid the combo boxes overrunning their columns.
	public class CustomColumnSizer : Grid.GridColumnSizer
	{
		// *******************************************************************
		// Implementation.

		public CustomColumnSizer(FindItems ui, Grid.SfDataGrid grid) : base(grid)
		{
			m_ui = ui;

			// For some reason the default font used for the grid is wrong.
			// Initialising the font properties in the same way as the parent grid fixes this.
			base.FontFamily = grid.FontFamily;
			base.FontSize = grid.FontSize;
		}

		protected override double CalculateAutoFitWidth(Grid.GridColumn column, bool isAuto)
		{
			double width = base.CalculateAutoFitWidth(column, isAuto);
			return width;
		}

		// Called for each column as the grid attempts to calculate the correct width for everything.
		protected override double CalculateCellWidth(Grid.GridColumn column, bool setWidth)
		{
			double width = base.CalculateCellWidth(column, setWidth);

			// Syncfusion really don't provide enough information to meaningfully compute the width of a combo box column.
			// It is basically one native combo box stretched to the height of the row, which is insane.
			// What we do instead is allow extra space for rendering within the combo box.
			if (column is Grid.GridComboBoxColumn)
			{
				// A missing resource or one that is not a Thickness is swallowed, and the width
				// then stays at the base value.
				var resource = m_ui.Resources["ColumnSpacing"];
				try
				{
					var spacing = (Thickness)resource;
					// With the 4,0,4,0 spacing, a combo box column gets 8 extra units of width.
					width += spacing.Left + spacing.Right;
				}
				catch
				{
				}
			}

			return width;
		}

		// *******************************************************************
		// Data.

		private FindItems m_ui;
	}
}
