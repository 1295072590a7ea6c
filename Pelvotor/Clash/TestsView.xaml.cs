/*
 * Code-behind for the tests grid. It resolves TestsVM from the container, makes it the DataContext
 * and hands it the grid's column collection. It then adds custom sort comparers for the priority
 * and default-assignee properties. Header context-menu items sort by a single column, and the
 * column menu items forward to the view model. When the aggregator publishes
 * StartCurrentTestNameEdit, the view moves the current cell to the TestName column of the current
 * row and starts editing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Autodesk.Pelvotor.Gui;
using Microsoft.Practices.Prism.Events;
using Unity;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.ScrollAxis;

namespace Autodesk.Pelvotor.Clash
{
	/// <summary>
	/// Interaction logic for TestsView.xaml
	/// </summary>
	public partial class TestsView : UserControl
	{
		public TestsView(IUnityContainer container, IEventAggregator eventAggregator)
		{
			Aggregator = eventAggregator;

			InitializeComponent();

			ClashTestUtility.DisableToolTip(this.Button_AddTest);
			ClashTestUtility.DisableToolTip(this.Button_ClearAllIssues);
			ClashTestUtility.DisableToolTip(this.Button_CompactAllTests);
			ClashTestUtility.DisableToolTip(this.Button_DeleteAllTests);
			ClashTestUtility.DisableToolTip(this.Button_UpdateAll);
			ClashTestUtility.DisableToolTip(this.Button_Grouping);
			ClashTestUtility.DisableToolTip(this.Button_DefaultAssignee);
			ClashTestUtility.DisableToolTip(this.TestsDataGrid);

			// The view model is resolved after InitializeComponent because SetColumns needs the
			// grid's columns to exist.
			m_teststab_vm = container.Resolve<TestsVM>();
			DataContext = m_teststab_vm;
			m_teststab_vm.SetColumns(TestsDataGrid.Columns);

			// These comparers replace the default sort for the two properties. The assignee
			// selector yields null for any row that is not a ClashTestVM.
			TestsDataGrid.SortComparers.Add(new SortComparer() { PropertyName = nameof(ClashTestVM.Priority), Comparer = new PriorityTestComparer() });
			TestsDataGrid.SortComparers.Add(new SortComparer() { PropertyName = nameof(ClashTestVM.DefaultAssignee), Comparer = new AssigneeComparer(o => (o as ClashTestVM)?.DefaultAssignee) });

			// this event is published when the name of the current test should be edited
			Aggregator.GetEvent<StartCurrentTestNameEdit>().Subscribe(BeginNameEdit);
		}

		private IEventAggregator Aggregator { get; set; }

		private void TestsDataGrid_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// The guard covers the event firing before m_teststab_vm is assigned, since the grid
			// already exists once InitializeComponent has run.
			if (m_teststab_vm != null)
			{
				m_teststab_vm.DataGridEnabled = (bool)e.NewValue;
			}
		}

		private void TestsDataGrid_SelectionChanged(object sender, Syncfusion.UI.Xaml.Grid.GridSelectionChangedEventArgs e)
		{
			TestsDataGrid.Focus();
		}

		private void SortAscendingItem_Click(object sender, RoutedEventArgs e)
		{
			// Invoke method while pass the GridColumn whose column is clicked to this method.
			if (!(sender is MenuItem menuItemSort) || !(menuItemSort.DataContext is GridColumnContextMenuInfo currentContextMenu))
			{
				return;
			}

			SortCurrentColumn(currentContextMenu.Column, ListSortDirection.Ascending);
		}

		private void SortDescendingItem_Click(object sender, RoutedEventArgs e)
		{
			// Invoke method while pass the GridColumn whose column is clicked to this method.
			if (!(sender is MenuItem menuItemSort) || !(menuItemSort.DataContext is GridColumnContextMenuInfo currentContextMenu))
			{
				return;
			}

			SortCurrentColumn(currentContextMenu.Column, ListSortDirection.Descending);
		}

		private void SortCurrentColumn(GridColumn headerColumn, ListSortDirection direction)
		{
			if (headerColumn == null)
			{
				return;
			}

			// Clearing first makes a context-menu sort replace any existing sort, including one on
			// several columns, rather than add to it.
			TestsDataGrid.SortColumnDescriptions.Clear();
			TestsDataGrid.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = headerColumn.MappingName, SortDirection = direction });
		}

		private void ChooseColumns_Click(object sender, RoutedEventArgs e)
		{
			m_teststab_vm.CustomizeColumns();
		}

		private void ResetColumns_Click(object sender, RoutedEventArgs e)
		{
			m_teststab_vm.ResetColumns();
		}

		/// <summary>
		/// rowvm is only used to check that it resolves to a row index above 0. The edited cell is
		/// on the current cell's row, which may differ from rowvm's row.
		/// </summary>
		private void BeginNameEdit(object rowvm)
		{
			RowColumnIndex currentIndex = TestsDataGrid.SelectionController.CurrentCellManager.CurrentRowColumnIndex;
			// The column's position in Columns is offset by the grid's start column index. For
			// example, TestName at index 0 with a start index of 1 gives column 1.
			int columnIndex = TestsDataGrid.Columns.IndexOf(TestsDataGrid.Columns["TestName"]) + GridIndexResolver.ResolveToStartColumnIndex(TestsDataGrid);
			RowColumnIndex editableCellIndex = new RowColumnIndex(currentIndex.RowIndex, columnIndex);

			if (GridIndexResolver.ResolveToRowIndex(TestsDataGrid, rowvm) <= 0)
			{
				return;
			}

			// The cell is scrolled into view first, then made current, and only then put into edit
			// mode.
			TestsDataGrid.ScrollInView(editableCellIndex);
			TestsDataGrid.MoveCurrentCell(editableCellIndex, true);
			TestsDataGrid.SelectionController.CurrentCellManager.BeginEdit();
		}

		/// <summary>
		/// Assigned in the constructor; the IsEnabledChanged handler checks it for null before use.
		/// </summary>
		private TestsVM m_teststab_vm = null;
	}
}
