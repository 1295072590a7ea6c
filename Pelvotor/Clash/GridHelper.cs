namespace Autodesk.Pelvotor.Clash
{
    using System;
    using System.Windows;
    using System.Collections;
    using System.Windows.Input;
    using Syncfusion.Windows.Controls.Grid;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.ObjectModel;
    using Autodesk.Pelvotor.Api.Clash;
    using Autodesk.Pelvotor.Gui.Common.View;

    /// <summary>
    /// Attached properties that bind custom columns, result lists and a bulk status-change command
    /// onto a GridTreeControl from XAML.
    /// </summary>
    public class GridHelper : DependencyObject
    {
        public static IEnumerable<GridTreeColumn> GetCustomColumns(DependencyObject d) { return (IEnumerable<GridTreeColumn>)d.GetValue(CustomColumnsProperty); }

        public static void SetCustomColumns(DependencyObject d, IEnumerable<GridTreeColumn> value) { d.SetValue(CustomColumnsProperty, value); }

        // Using a DependencyProperty as the backing store for CustomColumns.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CustomColumnsProperty =
            DependencyProperty.RegisterAttached(
                "CustomColumns",
                typeof(IEnumerable<GridTreeColumn>),
                typeof(GridHelper),
                new FrameworkPropertyMetadata(
                    null,
                    new PropertyChangedCallback(CustomColumns_PropertyChangedCallback)));

        /// <summary>
        /// Ignored when attached to anything other than a GridTreeControl.
        /// </summary>
        public static void CustomColumns_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GridTreeControl grid = d as GridTreeControl;
            if (grid == null) return;

            ResetOrDelayColumns(grid);
        }


        private static void ResetOrDelayColumns(GridTreeControl gtc)
        {
            // Always unhook first so repeated property changes before load leave at most one
            // pending ModelLoaded handler.
            gtc.ModelLoaded -= tree_ModelLoaded;
            if (gtc.InternalGrid == null || gtc.InternalGrid.Model == null)
            {
                //InternalGrid model isn't available until after the control is loaded.
                //But we need to observe DataContext as a dependency property, which fires before the control is loaded.
                //This results in infrequent crashes (caused by InternalGrid.Model being null).
                //So, to be safe, only configure columns after the control is loaded.
                //This shouldn't have any noticeable effect on the UI.
                gtc.ModelLoaded += tree_ModelLoaded;
                return;
            }
            ResetColumns(gtc);
        }

        /// <summary>
        /// Runs once per pending change; the handler is removed again on the next
        /// ResetOrDelayColumns call.
        /// </summary>
        private static void tree_ModelLoaded(object sender, EventArgs e) => ResetColumns((GridTreeControl)sender);

        private static void ResetColumns(GridTreeControl control)
        {
            var columns = GetCustomColumns(control);
            ResetColumns(control, columns);
        }






        public static IEnumerable GetResults(DependencyObject d) { return (IEnumerable)d.GetValue(ResultsProperty); }

        public static void SetResults(DependencyObject d, IEnumerable value) { d.SetValue(ResultsProperty, value); }

        // Using a DependencyProperty as the backing store for Results.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ResultsProperty =
            DependencyProperty.RegisterAttached(
                "Results",
                typeof(IEnumerable),
                typeof(GridHelper),
                new FrameworkPropertyMetadata(
                    null,
                    new PropertyChangedCallback(Results_PropertyChangedCallback)));


        /// <summary>
        /// Swapping ItemsSource can clear the grid's columns; a single existing column is kept so
        /// it can be restored afterwards.
        /// </summary>
        public static void Results_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GridTreeControl grid = d as GridTreeControl;
            if (grid == null) return;

            ObservableCollection<GridTreeColumn> backup = null;

            // Only the single-column case is backed up; if there are more or fewer columns, backup
            // stays null.
            if (grid.Columns.Count == 1)
            {
                backup = new ObservableCollection<GridTreeColumn>(grid.Columns);
            }

            grid.ItemsSource = e.NewValue as IEnumerable;

            // A null source is replaced by an empty list so the grid always has an ItemsSource to
            // bind to.
            if (grid.ItemsSource == null)
            {
                grid.ItemsSource = new List<object>();
            }

            // Restores the one saved column when the new source wiped them; with no backup the
            // columns are left as they are.
            if (grid.Columns.Count == 0 && backup != null)
            {
                grid.Columns = backup;
            }

            // Reapplies the custom columns, because the reassignment above may have replaced them.
            ResetOrDelayColumns(grid);
        }


        /// <summary>
        /// Does nothing when columns is null, so an unset CustomColumns leaves the grid's current
        /// columns in place.
        /// </summary>
        private static void ResetColumns(GridTreeControl gtc, IEnumerable<GridTreeColumn> columns)
        {
            if (columns != null)
            {
                var columnCollection = new ObservableCollection<GridTreeColumn>(columns.ToList());

                gtc.Columns = columnCollection;
                // One extra line because grid column zero holds the expand/collapse buttons; three
                // custom columns give a count of four.
                gtc.InternalGrid.ColumnWidths.LineCount = gtc.Model.ColumnCount = columnCollection.Count + 1;
                // Starts at 1 so custom column k maps to grid column k+1, past the button column.
                var i = 1;
                foreach (var column in columnCollection)
                {
                    // Null entries keep their slot and index but leave that width untouched.
                    if (column != null)
                    {
                        gtc.InternalGrid.ColumnWidths[i] = column.Width;
                    }
                    i++;
                }

                // InvalidateCells triggers columns to refresh their CellValue
                gtc.InternalGrid.InvalidateCells();
            }
        }






        /// <summary>
        /// Gets the StatusChangedCommand value.
        /// </summary>
        /// <param name="d">The depedenccy object.</param>
        public static ICommand GetStatusChangedCommand(GridTreeControl d)
        {
            return (ICommand)d.GetValue(StatusChangedCommandProperty);
        }

        /// <summary>
        /// Sets the StatusChangedCommand value.
        /// </summary>
        /// <param name="d">The depedenccy object.</param>
        public static void SetStatusChangedCommand(GridTreeControl d, ICommand value)
        {
            d.SetValue(StatusChangedCommandProperty, value);
        }

        /// <summary>
        /// Identifies the attached StatusChangedCommand get and set methods.
        /// </summary>
        /// <remarks>
        /// This is the <see cref="DependencyProperty"/> being
        /// wrapped that enables support for animation, styling, binding, etc...
        /// </remarks>
        public static readonly DependencyProperty StatusChangedCommandProperty =
            DependencyProperty.RegisterAttached(
                "StatusChangedCommand",
                typeof(ICommand),
                typeof(GridHelper),
                new FrameworkPropertyMetadata(
                    null,
                    new PropertyChangedCallback(StatusChangedCommand_PropertyChangedCallback)));

        /// <summary>
        /// Attached to the StatusChangedCommandProperty dependancy property, this function will be fired when 
        /// the command's value is changed.
        /// This is used to create the StatusChangedCommandManager.
        /// </summary>
        public static void StatusChangedCommand_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GridTreeControl grid = d as GridTreeControl;
            // Creates at most one manager per grid; later command changes reuse it, and the
            // command is read again when it is executed.
            if (GridHelper.GetStatusChangedCommandManager(grid) == null)
            {
                GridHelper.SetStatusChangedCommandManager(grid, new StatusChangedCommandManager(grid));
            }
        }



        /// <summary>
        /// Gets the StatusChangedCommandManager value.
        /// </summary>
        /// <param name="d">The depedenccy object.</param>
        public static StatusChangedCommandManager GetStatusChangedCommandManager(GridTreeControl d)
        {
            return (StatusChangedCommandManager)d.GetValue(StatusChangedCommandManagerProperty);
        }

        /// <summary>
        /// Sets the StatusChangedCommandManager value.
        /// </summary>
        /// <param name="d">The depedenccy object.</param>
        public static void SetStatusChangedCommandManager(GridTreeControl d, StatusChangedCommandManager value)
        {
            d.SetValue(StatusChangedCommandManagerProperty, value);
        }

        /// <summary>
        /// Identifies the attached StatusChangedCommandManager get and set methods.
        /// </summary>
        /// <remarks>
        /// This is the <see cref="DependencyProperty"/> being
        /// wrapped that enables support for animation, styling, binding, etc...
        /// </remarks>
        public static readonly DependencyProperty StatusChangedCommandManagerProperty =
            DependencyProperty.RegisterAttached(
                "StatusChangedCommandManager",
                typeof(StatusChangedCommandManager),
                typeof(GridHelper));

        /// <summary>
        /// Lets one status chosen from the dropdown apply to every selected clash: the choice is
        /// held on dropdown close and the command runs when the edit completes.
        /// </summary>
        public class StatusChangedCommandManager
        {
            private GridTreeControl m_tree;
            /// <summary>
            /// Null when no bulk change is waiting.
            /// </summary>
            private Nullable<ClashResultStatus> m_pending_status;

            public StatusChangedCommandManager(GridTreeControl tree)
            {
                m_tree = tree;
                // Event wiring needs InternalGrid, so it waits for ModelLoaded if the grid isn't
                // built yet.
                if (tree.InternalGrid == null)
                {
                    tree.ModelLoaded += tree_ModelLoaded;
                }
                else
                {
                    tree_ModelLoaded(null, null);
                }
            }

            private void tree_ModelLoaded(object sender, EventArgs e)
            {
                m_tree.InternalGrid.CurrentCellClosedDropDown += InternalGrid_CurrentCellClosedDropDown;
                m_tree.InternalGrid.CurrentCellEditingComplete += InternalGrid_CurrentCellEditingComplete;
                m_tree.ModelLoaded -= tree_ModelLoaded;
            }

            private void InternalGrid_CurrentCellEditingComplete(
                object sender,
                Syncfusion.Windows.ComponentModel.SyncfusionRoutedEventArgs args)
            {
                // A single selection is handled by the normal cell edit in the dropdown handler.
                if (m_tree.SelectedNodes.Count <= 1) return;
                if (!m_pending_status.HasValue) return;

                // Column zero contains the +/- buttons, just use it as a null indicator
                var column_index = m_tree.InternalGrid.CurrentCell.ColumnIndex;
                // Grid column N corresponds to Columns[N-1]; out-of-range indices are ignored.
                if (column_index <= 0 || column_index > m_tree.Columns.Count) return;
                if (m_tree.Columns[column_index - 1].MappingName != "Status") return;

                var cmd = GridHelper.GetStatusChangedCommand(m_tree);
                CommandHelper.Execute(m_tree, cmd, m_pending_status.Value);
                // Cleared so one dropdown choice fires the command at most once.
                m_pending_status = null;
            }

            private void InternalGrid_CurrentCellClosedDropDown(
                object sender,
                Syncfusion.Windows.ComponentModel.SyncfusionRoutedEventArgs args)
            {
                // Cleared on every close so a cancelled or invalid choice can't carry over to a
                // later edit.
                m_pending_status = null;
                var renderer = m_tree.InternalGrid.CurrentCell.Renderer;
                if (renderer == null) return;
                var new_status = renderer.ControlValue as ClashResultStatusVM;
                if (new_status == null) return;
                ClashResultStatus status = (ClashResultStatus)new_status;
                var node = m_tree.InternalGrid.GetNodeAtRowIndex(m_tree.InternalGrid.CurrentCell.RowIndex);
                if (node == null) return;
                var selected_count = m_tree.SelectedNodes.Count;
                // With one row selected the edit is committed normally through the cell.
                if (selected_count == 1)
                {
                    m_tree.InternalGrid.CurrentCell.EndEdit();
                    return;
                }
                // A status is held only for clash rows; for other rows the edit is simply
                // cancelled.
                if (node.Item is ClashIssueVM)
                {
                    m_pending_status = status;
                }
                // The cell edit is cancelled so the change is applied through the command instead.
                m_tree.InternalGrid.CurrentCell.CancelEdit();
            }
        }
    }
}
