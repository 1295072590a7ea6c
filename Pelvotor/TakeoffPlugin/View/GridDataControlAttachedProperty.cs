namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    #region Using directives

    using System.Windows;
    using System.Windows.Controls;
    using System.Collections.Generic;
    using System.Data;
    using Syncfusion.Windows.Controls.Grid;
    using System.Windows.Data;
    using Autodesk.Pelvotor.Gui.Utilities;
    using System;

    using Autodesk.Pelvotor.Api.Interop;

    using Syncfusion.Windows.Controls.Cells;
    using VM;

    #endregion // Using directives

    /// <summary>
    /// This class serves various extension methods for GridDataControl.
    /// </summary>
    public class GridDataControlAttachedProperty
    {
        #region Properties and members

        /// <summary>
        /// Prefix of every template binding path built below. Each path is this name, a dot and a
        /// BaseCell member name, so template elements reach the cell object under this name of the
        /// bound data context.
        /// </summary>
        private const string m_cell_bound_value = "CellBoundValue";
        /// <summary>
        /// Cell type given to every column style made by the Create...ColumnStyleForDataCell
        /// methods, so the grid renders those columns with the item and edit DataTemplates set on
        /// the style.
        /// </summary>
        private const string m_data_bound_template = "GridDataBoundTemplate";
        public const string m_hyperlink_cell_type = "Hyperlink";
        public const string m_image_cell_type = "ImageCell";
        public const string m_viewpoint_cell_type = "Viewpoint";
        public const string m_text_cell_type = "Text";
        /// <summary>
        /// While a CheckCellStatus delegate is attached, Model_QueryCellInfo_CellStatus turns every
        /// queried cell of this type into the type named by m_sortable_cell_type.
        /// </summary>
        public const string m_header_cell_type = "HeaderCell";
        public const string m_sortable_cell_type = "SortableHeaderCell";

        /// <summary>
        /// True adds the mouse-move highlighting and the click handler that runs a cell's
        /// ClickCommand; false removes both. The callback runs only when the value actually
        /// changes, so additions and removals alternate.
        /// </summary>
        public static readonly DependencyProperty EnableClickCommandOnCellsProperty =
            DependencyProperty.RegisterAttached ("EnableClickCommandOnCells", typeof (bool), typeof (GridDataControlAttachedProperty), new PropertyMetadata (false, OnEnableClickCommandOnCellsChanged));

        /// <summary>
        /// Holds the cell that control_PreviewMouseMove last highlighted, so the next move can
        /// repaint it. Empty means no cell is highlighted.
        /// </summary>
        public static readonly DependencyProperty RowColumnUnderMouseProperty =
            DependencyProperty.RegisterAttached ("RowColumnUnderMouse", typeof (RowColumnIndex), typeof (GridDataControlAttachedProperty), new PropertyMetadata (RowColumnIndex.Empty));

        /// <summary>
        /// Built on the first call to GetAbbrevUnitsItemTemplate and then shared by every units
        /// combo box created here.
        /// </summary>
        private static DataTemplate m_abbrev_units_item_template = null;

        /// <summary>
        /// True adds an IsEnabledChanged handler that repaints all cells whenever the grid becomes
        /// enabled again.
        /// </summary>
        public static readonly DependencyProperty ForceRefreshAfterEnabledProperty =
            DependencyProperty.RegisterAttached ("ForceRefreshAfterEnabled", typeof (bool), typeof (GridDataControlAttachedProperty), new PropertyMetadata (false, OnForceRefreshAfterEnabledChanged));

        /// <summary>
        /// True hooks the table's SortColumnsChanged so that every sort change repaints the cells.
        /// The callback reads control.Model.Table at the moment the value is set, so the model must
        /// already exist then.
        /// </summary>
        public static readonly DependencyProperty ForceRefreshWhenSortChangeProperty =
            DependencyProperty.RegisterAttached ("ForceRefreshWhenSortChange", typeof (bool), typeof (GridDataControlAttachedProperty), new PropertyMetadata (false, OnForceRefreshWhenSortChangeChanged));

        /// <summary>
        /// Holds the context menu captured when the grid loads, so that it can be put back after
        /// editing has hidden it.
        /// </summary>
        public static readonly DependencyProperty RememberedContextMenuProperty =
            DependencyProperty.RegisterAttached ("RememberedContextMenu", typeof (System.Windows.Controls.ContextMenu), typeof (GridDataControlAttachedProperty), new PropertyMetadata (null, OnRememberedContextMenuChanged));

        /// <summary>
        /// True hides the grid's ContextMenu from the start of an edit until the edit completes,
        /// then puts back the menu remembered on Loaded.
        /// </summary>
        public static readonly DependencyProperty NotShowContextMenuWhileEditingProperty =
            DependencyProperty.RegisterAttached ("NotShowContextMenuWhileEditing", typeof (bool), typeof (GridDataControlAttachedProperty), new PropertyMetadata (false, OnNotShowContextMenuWhileEditingChanged));

        /// <summary>
        /// A non-null object makes edit start and edit complete set its IsViewInEditing flag; null
        /// detaches those handlers.
        /// </summary>
        public static readonly DependencyProperty StatusExchangerProperty =
            DependencyProperty.RegisterAttached ("StatusExchanger", typeof (StatusExchanger), typeof (GridDataControlAttachedProperty), new PropertyMetadata (null, OnStatusExchangerChanged));

        /// <summary>
        /// True focuses the text box inside the current cell each time that cell's editor loads.
        /// </summary>
        public static readonly DependencyProperty SetFocusToTemplateTextBoxProperty =
            DependencyProperty.RegisterAttached ("SetFocusToTemplateTextBox", typeof (bool), typeof (GridDataControlAttachedProperty), new PropertyMetadata (false, OnSetFocusToTemplateTextBoxChanged));

        /// <summary>
        /// Has no change callback. GridDataHelperChanged creates the manager and stores it here the
        /// first time a helper is set on a grid.
        /// </summary>
        public static readonly DependencyProperty GridDataManagerProperty =
            DependencyProperty.RegisterAttached ("GridDataManager", typeof (GridDataManager), typeof (GridDataControlAttachedProperty));

        /// <summary>
        /// Setting a helper routes the helper's events to this grid's GridDataManager, which is
        /// created on demand.
        /// </summary>
        public static readonly DependencyProperty GridDataHelperProperty =
            DependencyProperty.RegisterAttached ("GridDataHelper", typeof (GridDataHelper), typeof (GridDataControlAttachedProperty), new FrameworkPropertyMetadata (GridDataHelperChanged));

        /// <summary>
        /// True replaces the style manager, the selection colors and the current-cell border each
        /// time the model loads.
        /// </summary>
        public static readonly DependencyProperty RefineOnVisualStyleProperty =
            DependencyProperty.RegisterAttached ("RefineOnVisualStyle", typeof (bool), typeof (GridDataControlAttachedProperty), new PropertyMetadata (false, OnRefineOnVisualStyleChanged));

        /// <summary>
        /// Current-cell border brush with a fixed color. control_ModelLoaded applies it, and the
        /// validation code switches to red when a check fails and back to this brush when it passes
        /// or the edit completes.
        /// </summary>
        private static readonly System.Windows.Media.Brush m_default_cell_border = new System.Windows.Media.SolidColorBrush (System.Windows.Media.Color.FromRgb (40, 79, 117));

        /// <summary>
        /// True intercepts the arrow keys and F2 while a cell is being edited, so that Left and
        /// Right move the caret instead of leaving the edit.
        /// </summary>
        public static readonly DependencyProperty AvoidKeysToEndEditProperty =
            DependencyProperty.RegisterAttached ("AvoidKeysToEndEdit", typeof (bool), typeof (GridDataControlAttachedProperty), new PropertyMetadata (false, OnAvoidKeysToEndEditChanged));

        /// <summary>
        /// True lets a second left click on the active cell, or a first click on a cell reached by
        /// keyboard, begin editing.
        /// </summary>
        public static readonly DependencyProperty SingleClickActiveCellToEnterEditProperty =
            DependencyProperty.RegisterAttached ("SingleClickActiveCellToEnterEdit", typeof (bool), typeof (GridDataControlAttachedProperty), new PropertyMetadata (false, OnSingleClickActiveCellToEnterEditChanged));

        /// <summary>
        /// The cell last clicked, or last reached by keyboard, while
        /// SingleClickActiveCellToEnterEdit is on. It becomes (-1,-1) on deactivation and when a
        /// selection change leaves no current cell.
        /// </summary>
        public static readonly DependencyProperty LastActiveCellProperty =
            DependencyProperty.RegisterAttached ("LastActiveCell", typeof (RowColumnIndex), typeof (GridDataControlAttachedProperty));

        /// <summary>
        /// Set when a navigation key will land on an enabled cell. The next CurrentCellActivated
        /// copies the new current cell into LastActiveCell and clears this flag.
        /// </summary>
        public static readonly DependencyProperty IsNavigatingOverKeyProperty =
            DependencyProperty.RegisterAttached ("IsNavigatingOverKey", typeof (bool), typeof (GridDataControlAttachedProperty));

        /// <summary>
        /// Set by a right-button press and cleared after each CellClick, so a right click on the
        /// active cell never starts editing.
        /// </summary>
        public static readonly DependencyProperty IsRightMouseClickProperty =
            DependencyProperty.RegisterAttached ("IsRightMouseClick", typeof (bool), typeof (GridDataControlAttachedProperty));

        /// <summary>
        /// Lower bound, in pixels, applied to column widths while the user resizes. Values of 0 or
        /// more attach the resize handler and a negative value detaches it.
        /// </summary>
        public static readonly DependencyProperty MinColumnWidthProperty =
            DependencyProperty.RegisterAttached ("MinColumnWidth", typeof (int), typeof (GridDataControlAttachedProperty), new PropertyMetadata (0, OnMinColumnWidthChanged));

        /// <summary>
        /// External list kept in step with the grid's record selection. The handler is attached on
        /// a change from null to non-null and detached on the reverse change.
        /// </summary>
        public static readonly DependencyProperty BindingSelectedItemsProperty =
            DependencyProperty.RegisterAttached ("BindingSelectedItems", typeof (System.Collections.IList), typeof (GridDataControlAttachedProperty), new PropertyMetadata (OnBindingSelectedItemsChanged));

        /// <summary>
        /// Delegate that returns a CellData for a DataRow and a column name. While it is set, every
        /// queried data cell is styled from the result, and tooltips are built when a cell comment
        /// opens.
        /// </summary>
        public static readonly DependencyProperty CheckCellStatusProperty =
            DependencyProperty.RegisterAttached ("CheckCellStatus", typeof (CheckStatusDelegate), typeof (GridDataControlAttachedProperty), new PropertyMetadata (OnCheckCellStatusChanged));

        /// <summary>
        /// Bridge for the active cell. Activation writes a CellPos resolved to table indices, and
        /// deactivation writes a CellPos in its invalid state.
        /// </summary>
        public static readonly DependencyProperty ActiveCellProperty =
            DependencyProperty.RegisterAttached ("ActiveCell", typeof (CellPos), typeof (GridDataControlAttachedProperty), new PropertyMetadata (OnActiveCellChanged));

        /// <summary>
        /// Name of the column in the ColumnVisibilities table whose value is bound to each newly
        /// built column's IsHidden.
        /// </summary>
        public static readonly DependencyProperty ColumnVisibilityKeyNameProperty =
            DependencyProperty.RegisterAttached ("ColumnVisibilityKeyName", typeof (string), typeof (GridDataControlAttachedProperty));

        /// <summary>
        /// Name of the column in the ColumnVisibilities table whose value is bound to each newly
        /// built column's Width.
        /// </summary>
        public static readonly DependencyProperty ColumnWidthKeyNameProperty =
            DependencyProperty.RegisterAttached ("ColumnWidthKeyName", typeof (string), typeof (GridDataControlAttachedProperty));

        /// <summary>
        /// Table with one row for each grid column. OnDynamicColumnsChanged finds a column's row
        /// with Rows.Find on the column name, so the table needs a primary key on that name.
        /// </summary>
        public static readonly DependencyProperty ColumnVisibilitiesProperty =
            DependencyProperty.RegisterAttached ("ColumnVisibilities", typeof (DataTable), typeof (GridDataControlAttachedProperty));

        /// <summary>
        /// Columns already built, keyed by mapping name. The next DynamicColumns change reuses them
        /// so that their bindings carry over; null turns reuse off.
        /// </summary>
        public static readonly DependencyProperty ExistingColumnsProperty =
            DependencyProperty.RegisterAttached ("ExistingColumns", typeof (Dictionary<string, GridDataVisibleColumn>), typeof (GridDataControlAttachedProperty));

        /// <summary>
        /// Last known sort direction for each column name. It carries sorts across DynamicColumns
        /// rebuilds and keeps the sorts of hidden columns.
        /// </summary>
        public static readonly DependencyProperty SortedColumnsProperty =
            DependencyProperty.RegisterAttached ("SortedColumns", typeof (Dictionary<string, System.ComponentModel.ListSortDirection>), typeof (GridDataControlAttachedProperty));

        /// <summary>
        /// Each change clears both dictionaries above. A change to true installs fresh empty
        /// dictionaries, and a change to false sets both to null.
        /// </summary>
        public static readonly DependencyProperty RenewExistingColumnsProperty =
            DependencyProperty.RegisterAttached ("RenewExistingColumns", typeof (bool), typeof (GridDataControlAttachedProperty), new PropertyMetadata (OnRenewExsitingColumnsChanged));

        /// <summary>
        /// Setting a new list rebuilds the grid's VisibleColumns from it and restores the recorded
        /// sorts.
        /// </summary>
        public static readonly DependencyProperty DynamicColumnsProperty =
            DependencyProperty.RegisterAttached ("DynamicColumns", typeof (List<DisplayColumnInfo>), typeof (GridDataControlAttachedProperty), new PropertyMetadata (OnDynamicColumnsChanged));

        /// <summary>
        /// True ends the edit and deactivates the current cell before the grid moves to another
        /// cell.
        /// </summary>
        public static readonly DependencyProperty CommitChangesOnCellMovingProperty =
            DependencyProperty.RegisterAttached ("CommitChangesOnCellMoving", typeof (bool), typeof (GridDataControlAttachedProperty), new PropertyMetadata (false, OnCommitChangesOnCellMovingPropertyChanged));

        /// <summary>
        /// True moves keyboard focus to the inner grid on a mouse press, as long as no cell is
        /// being edited.
        /// </summary>
        public static readonly DependencyProperty FocusOnMeByClickProperty =
            DependencyProperty.RegisterAttached ("FocusOnMeByClick", typeof (bool), typeof (GridDataControlAttachedProperty), new PropertyMetadata (false, OnFocusOnMeByClickPropertyChanged));

        /// <summary>
        /// True makes a press on empty grid space end any edit and clear the current cell and every
        /// selection.
        /// </summary>
        public static readonly DependencyProperty UnselectByEmptyClickProperty =
            DependencyProperty.RegisterAttached ("UnselectByEmptyClick", typeof (bool), typeof (GridDataControlAttachedProperty), new PropertyMetadata (false, OnUnselectByEmptyClickPropertyChanged));

        /// <summary>
        /// True ends the edit when keyboard focus goes outside this grid. Focus moving to a combo
        /// box item or to a context menu does not end it.
        /// </summary>
        public static readonly DependencyProperty EndCellEditByLostFocusProperty =
            DependencyProperty.RegisterAttached ("EndCellEditByLostFocus", typeof (bool), typeof (GridDataControlAttachedProperty), new PropertyMetadata (false, OnEndCellEditByLostFocusPropertyChanged));

        /// <summary>
        /// Command run with a null parameter each time the grid's context menu opens, if it can
        /// execute.
        /// </summary>
        public static readonly DependencyProperty ContextMenuOpeningCommandProperty =
            DependencyProperty.RegisterAttached ("ContextMenuOpeningCommand", typeof (Microsoft.Practices.Prism.Commands.DelegateCommand<object>), typeof (GridDataControlAttachedProperty), new PropertyMetadata (OnCheckMenuStatusWhenContextMenuOpening));

        /// <summary>
        /// Receives the selection info from GridDataSelectionManager after each model selection
        /// change, as long as AffectSelectedDataCells is true.
        /// </summary>
        public static readonly DependencyProperty SelectedCellsProperty =
            DependencyProperty.RegisterAttached ("SelectedCells", typeof (SelectedCellsInfo), typeof (GridDataControlAttachedProperty), new PropertyMetadata (OnSelectedCellsChanged));

        /// <summary>
        /// Read only by RefreshSelectedDataCells, where it decides whether SelectedCells is updated
        /// at all.
        /// </summary>
        public static readonly DependencyProperty AffectSelectedDataCellsProperty =
            DependencyProperty.RegisterAttached ("AffectSelectedDataCells", typeof (bool), typeof (GridDataControlAttachedProperty), new PropertyMetadata (OnAffectSelectedDataCellsChanged));

        /// <summary>
        /// Each change to true pushes the current selection into SelectedCells and makes the
        /// selection manager refresh its rows. Callbacks run only on a change, so the value must go
        /// back to false before it can trigger again.
        /// </summary>
        public static readonly DependencyProperty RefreshSelectedDataCellsProperty =
            DependencyProperty.RegisterAttached ("RefreshSelectedDataCells", typeof (bool), typeof (GridDataControlAttachedProperty), new PropertyMetadata (OnRefreshSelectedDataCellsChanged));

        /// <summary>
        /// Row collection bound through the GridDataSelectionManager that is created for this grid
        /// the first time this property is set.
        /// </summary>
        public static readonly DependencyProperty SelectedRowsProperty =
            DependencyProperty.RegisterAttached ("SelectedRows", typeof (Autodesk.Pelvotor.Gui.Common.GridTreeSelectionCollection), typeof (GridDataControlAttachedProperty), new PropertyMetadata (OnSelectedRowsChanged));

        /// <summary>
        /// The single GridDataSelectionManager for a grid, created by
        /// InitializeGridDataSelectionManager.
        /// </summary>
        public static readonly DependencyProperty GridDataSelectionManagerProperty =
            DependencyProperty.RegisterAttached ("GridDataSelectionManager", typeof (GridDataSelectionManager), typeof (GridDataControlAttachedProperty));

        /// <summary>
        /// Delegate that checks edited text. While it is set, each change of the cell's text box is
        /// validated, and a failed check turns the current-cell border red and shows the message as
        /// a tooltip.
        /// </summary>
        public static readonly DependencyProperty CellValidationProperty =
            DependencyProperty.RegisterAttached ("CellValidation", typeof (CellValidationDelegate), typeof (GridDataControlAttachedProperty), new PropertyMetadata (OnCellValidationChanged));

        /// <summary>
        /// Command run on Drop with a GridDataControlDragDropInfo describing the cell under the
        /// pointer.
        /// </summary>
        public static DependencyProperty DropCommandProperty =
            DependencyProperty.RegisterAttached ("DropCommand", typeof (System.Windows.Input.ICommand), typeof (GridDataControlAttachedProperty), new PropertyMetadata (OnDropCommandChanged));

        /// <summary>
        /// Command run on DragOver with the same info. If it cannot execute, the drag effect
        /// becomes None.
        /// </summary>
        public static DependencyProperty DragOverCommandProperty =
            DependencyProperty.RegisterAttached ("DragOverCommand", typeof (System.Windows.Input.ICommand), typeof (GridDataControlAttachedProperty), new PropertyMetadata (OnDragOverCommandChanged));

        #endregion // Properties and members

        /// <summary>
        /// This property initialization is to add handlers to the EnableClickCommandOnCells attached property's
        /// value change to enable it function - enabling click event on cells, while the cells refer to
        /// the ICommand implemented in the ViewModels.
        /// </summary>
        public static bool GetEnableClickCommandOnCells (DependencyObject obj)
        {
            return (bool)obj.GetValue (EnableClickCommandOnCellsProperty);
        }

        public static void SetEnableClickCommandOnCells (DependencyObject obj, bool value)
        {
            obj.SetValue (EnableClickCommandOnCellsProperty, value);
        }

        private static void OnEnableClickCommandOnCellsChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            // Both handlers are needed: mouse move sets the hand cursor and the highlight, and the
            // click runs the command.
            if ((bool)args.NewValue)
            {
                control.PreviewMouseMove += control_PreviewMouseMove;
                control.CellClick += control_CellClick;
            }
            else
            {
                control.PreviewMouseMove -= control_PreviewMouseMove;
                control.CellClick -= control_CellClick;
            }
        }

        /// <summary>
        /// An event handler that handle the grid's cell clicking event.
        /// </summary>
        /// <param name="sender">This control</param>
        /// <param name="e">GridCellClickEventArgs</param>
        private static void control_CellClick (object sender, GridCellClickEventArgs e)
        {
            GridDataControl control = (GridDataControl)sender;

            // Shift and Ctrl clicks are left to the grid's multi-selection and never run a cell
            // command.
            if (System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.LeftShift) ||
                System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.RightShift) ||
                System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.LeftCtrl) ||
                System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.RightCtrl))
            {
                return;
            }

            // GetBaseCell returns null for the header row, for empty indices and for cells without
            // a record, a column or a BaseCell value, so only data cells that hold a BaseCell can
            // run a command.
            BaseCell baseCell = GetBaseCell (control, new RowColumnIndex (e.RowIndex, e.ColumnIndex));
            // CanExecute is checked again at click time, as well as during mouse move, so a click
            // never runs a command that reports it cannot execute.
            if (baseCell != null && baseCell.ClickCommand != null && baseCell.ClickCommand.CanExecute (null))
            {
                baseCell.ClickCommand.Execute (null);
            }
        }

        /// <summary>
        /// Hack: to show the hand icon
        /// </summary>
        /// <param name="sender">The element sends this event.</param>
        /// <param name="e">MouseEventArgs</param>
        private static void control_PreviewMouseMove (object sender, System.Windows.Input.MouseEventArgs e)
        {
            GridDataControl control = (GridDataControl)sender;

            // While a modifier key is held or a mouse button is down, the cursor stays an arrow
            // and the stored highlight is left untouched.
            if (System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.LeftShift) ||
                System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.RightShift) ||
                System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.LeftCtrl) ||
                System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.RightCtrl) ||
                e.LeftButton == System.Windows.Input.MouseButtonState.Pressed ||
                e.RightButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                control.Cursor = System.Windows.Input.Cursors.Arrow;
                return;
            }

            // The previously highlighted cell is read from the attached property, because this
            // static handler keeps no state of its own.
            RowColumnIndex lastIndex = GetRowColumnUnderMouse (control);
            Point clientMousePoint = e.GetPosition (control);
            // The index can be empty when the pointer is not over a cell. GetBaseCell and
            // SetForegroundToCell both treat an empty index as no cell.
            RowColumnIndex currentIndex = (control.Model.Grid as GridControlBase).PointToCellRowColumnIndexOutsideCells (clientMousePoint, false);
            bool enableCommand = false;
            BaseCell baseCell = GetBaseCell (control, currentIndex);
            if (baseCell != null && baseCell.ClickCommand != null)
            {
                enableCommand = baseCell.ClickCommand.CanExecute (null);
            }

            // The cursor is updated on every move, even when the pointer stays on the same cell.
            if (enableCommand)
            {
                control.Cursor = System.Windows.Input.Cursors.Hand;
            }
            else
            {
                control.Cursor = System.Windows.Input.Cursors.Arrow;
            }

            // Same cell as on the last move, so the foregrounds are already correct and nothing is
            // repainted.
            if (currentIndex.Equals (lastIndex))
            {
                return;
            }

            // Restore old cell's original foreground
            if (!lastIndex.IsEmpty && lastIndex.RowIndex > 0)
            {
                // The old cell gets the system HotTrackBrush, not a saved brush, so its color
                // afterwards does not depend on what it showed before.
                SetForegroundToCell (control, lastIndex, System.Windows.SystemColors.HotTrackBrush);
            }

            // Highlight new cell's foreground
            if (enableCommand)
            {
                // Only cells whose command can execute are tracked. Example: moving from (2,1),
                // which has a runnable command, to (3,1), which has none, repaints (2,1) with
                // HotTrackBrush and stores Empty, so leaving (3,1) later repaints nothing.
                SetForegroundToCell (control, currentIndex, new System.Windows.Media.SolidColorBrush (System.Windows.Media.Colors.OrangeRed));
                SetRowColumnUnderMouse (control, currentIndex);
            }
            else
            {
                SetRowColumnUnderMouse (control, RowColumnIndex.Empty);
            }
        }

        /// <summary>
        /// Change specific cell's foreground
        /// </summary>
        /// <param name="control">The control that contains the cell</param>
        /// <param name="index">The index of the cell</param>
        /// <param name="brush">The brush used to paint the cell's foreground</param>
        private static void SetForegroundToCell (GridDataControl control, RowColumnIndex index, System.Windows.Media.Brush brush)
        {
            // Row 0 is the header row; it is never recolored, and neither is an empty index.
            if (index.IsEmpty || index.RowIndex <= 0)
            {
                return;
            }

            GridDataStyleInfo styleInfo = control.Model [index.RowIndex, index.ColumnIndex] as GridDataStyleInfo;
            if (styleInfo == null)
            {
                return;
            }

            // A cell without a CellIdentity is not bound to a record, so its style is left alone.
            GridDataTableStyleInfoIdentity cellId = styleInfo.CellIdentity;
            if (cellId == null)
            {
                return;
            }

            // The brush is set on the model's style info for that cell; this method makes no
            // invalidate call of its own.
            styleInfo.Foreground = brush;
        }

        /// <summary>
        /// Find BaseCell where it lies
        /// </summary>
        /// <param name="control">The GridDataControl</param>
        /// <param name="index">The row/column index</param>
        /// <returns>BaseCell</returns>
        private static BaseCell GetBaseCell (GridDataControl control, RowColumnIndex index)
        {
            // Header row 0 and empty indices cannot hold a BaseCell.
            if (index.IsEmpty || index.RowIndex <= 0)
            {
                return null;
            }

            GridDataStyleInfo styleInfo = control.Model [index.RowIndex, index.ColumnIndex] as GridDataStyleInfo;
            if (styleInfo == null)
            {
                return null;
            }

            GridDataTableStyleInfoIdentity cellId = styleInfo.CellIdentity;
            // Without a column there is no MappingName to read the record by.
            if (cellId == null || cellId.Column == null)
            {
                return null;
            }

            // The record is a DataRowView, so the value is read by the column's MappingName. A
            // value that is not a BaseCell becomes null through the as cast.
            DataRowView record = cellId.Record as DataRowView;
            if (record == null)
            {
                return null;
            }

            return record [cellId.Column.MappingName] as BaseCell;
        }

        public static RowColumnIndex GetRowColumnUnderMouse (DependencyObject obj)
        {
            return (RowColumnIndex)obj.GetValue (RowColumnUnderMouseProperty);
        }

        public static void SetRowColumnUnderMouse (DependencyObject obj, RowColumnIndex value)
        {
            obj.SetValue (RowColumnUnderMouseProperty, value);
        }

        /// <summary>
        /// This property initialization is to add handler to the control IsEnabledChanged event, invalidating
        /// the grid cell display in case the memo control has been disabled previously.
        /// </summary>
        /// <param name="sender">DependencyProperty initialization parameter</param>
        /// <param name="args">DependencyProperty initialization parameter</param>
        private static void OnForceRefreshAfterEnabledChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            if ((bool)args.NewValue)
            {
                // The callback runs only when the value changes, so this += never runs twice in a
                // row for one grid.
                control.IsEnabledChanged += control_IsEnabledChanged;
            }
            else
            {
                control.IsEnabledChanged -= control_IsEnabledChanged;
            }
        }

        public static bool GetForceRefreshAfterEnabled (DependencyObject obj)
        {
            return (bool)obj.GetValue (ForceRefreshAfterEnabledProperty);
        }

        public static void SetForceRefreshAfterEnabled (DependencyObject obj, bool value)
        {
            obj.SetValue (ForceRefreshAfterEnabledProperty, value);
        }

        /// <summary>
        /// Invalidate the grid cell display at the enabled time
        /// </summary>
        public static void control_IsEnabledChanged (object sender, DependencyPropertyChangedEventArgs e)
        {
            GridDataControl control = (GridDataControl)sender;

            // Repaints only when the grid becomes enabled, not when it is disabled, and only if
            // the model and its inner grid exist.
            if (control.IsEnabled && control.Model != null && control.Model.Grid != null)
            {
                control.Model.Grid.InvalidateCells ();
            }
        }

        private static void OnForceRefreshWhenSortChangeChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            if ((bool)args.NewValue)
            {
                // Removing before adding keeps a single subscription even if the table already has
                // this handler.
                control.Model.Table.SortColumnsChanged -= Table_SortColumnsChanged;
                control.Model.Table.SortColumnsChanged += Table_SortColumnsChanged;
            }
            else
            {
                control.Model.Table.SortColumnsChanged -= Table_SortColumnsChanged;
            }
        }

        public static bool GetForceRefreshWhenSortChange (DependencyObject obj)
        {
            return (bool)obj.GetValue (ForceRefreshWhenSortChangeProperty);
        }

        public static void SetForceRefreshWhenSortChange (DependencyObject obj, bool value)
        {
            obj.SetValue (ForceRefreshWhenSortChangeProperty, value);
        }

        /// <summary>
        /// Invalidate the cells at the sort columns changed event
        /// </summary>
        /// <param name="sender">This control</param>
        /// <param name="args">GridDataSortColumnsChangedEventArgs</param>
        private static void Table_SortColumnsChanged (object sender, GridDataSortColumnsChangedEventArgs args)
        {
            (sender as GridDataTable).Model.Grid.InvalidateCells ();
        }

        private static void OnRememberedContextMenuChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
        }

        public static System.Windows.Controls.ContextMenu GetRememberedContextMenu (DependencyObject obj)
        {
            return (System.Windows.Controls.ContextMenu)obj.GetValue (RememberedContextMenuProperty);
        }

        public static void SetRememberedContextMenu (DependencyObject obj, System.Windows.Controls.ContextMenu value)
        {
            obj.SetValue (RememberedContextMenuProperty, value);
        }

        /// <summary>
        /// This property initialization is to add handlers to the NotShowContextMenuWhileEditing
        /// attached property's value change event to enable it function -- while the cell is in
        /// editing mode, the context menu will not show up.
        /// </summary>
        /// <param name="sender">DependencyProperty initialization parameter</param>
        /// <param name="args">DependencyProperty initialization parameter</param>
        private static void OnNotShowContextMenuWhileEditingChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            if ((bool)args.NewValue)
            {
                // Three handlers work together: Loaded captures the menu, edit start hides it, and
                // edit complete restores it.
                control.Loaded += control_Loaded_ContextMenu;
                // The handlers are wrapped in new delegate objects. The -= calls below still
                // remove them, because delegates compare equal by target and method.
                control.CurrentCellStartEditing += new GridCancelRoutedEventHandler (control_CurrentCellStartEditing_ContextMenu);
                control.CurrentCellEditingComplete += new GridRoutedEventHandler (control_CurrentCellEditingComplete_ContextMenu);
            }
            else
            {
                control.Loaded -= control_Loaded_ContextMenu;
                control.CurrentCellStartEditing -= new GridCancelRoutedEventHandler (control_CurrentCellStartEditing_ContextMenu);
                control.CurrentCellEditingComplete -= new GridRoutedEventHandler (control_CurrentCellEditingComplete_ContextMenu);
            }
        }

        public static bool GetNotShowContextMenuWhileEditing (DependencyObject obj)
        {
            return (bool)obj.GetValue (NotShowContextMenuWhileEditingProperty);
        }

        public static void SetNotShowContextMenuWhileEditing (DependencyObject obj, bool value)
        {
            obj.SetValue (NotShowContextMenuWhileEditingProperty, value);
        }

        /// <summary>
        /// Remember the context menu property for recovery.
        /// </summary>
        /// <param name="sender">This control.</param>
        /// <param name="e">RoutedEventArgs</param>
        private static void control_Loaded_ContextMenu (object sender, RoutedEventArgs e)
        {
            GridDataControl control = (GridDataControl)sender;
            // The menu is captured only on Loaded. A menu assigned later is not remembered, and if
            // this property is enabled after the grid has loaded, the remembered value stays null,
            // so the restore after an edit sets ContextMenu to null.
            SetRememberedContextMenu (control, control.ContextMenu);
        }

        /// <summary>
        /// Eliminate the context menu while the cell is in editing mode.
        /// </summary>
        /// <param name="sender">This control</param>
        /// <param name="args">GridCancelRoutedEventArgs</param>
        private static void control_CurrentCellStartEditing_ContextMenu (object sender, Syncfusion.Windows.ComponentModel.SyncfusionCancelRoutedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            // With no ContextMenu set, a right click during the edit opens no menu.
            control.ContextMenu = null;
        }

        /// <summary>
        /// Recover the context menu at the editing complete state.
        /// </summary>
        /// <param name="sender">This control.</param>
        /// <param name="args">GridRoutedEventArgs</param>
        private static void control_CurrentCellEditingComplete_ContextMenu (object sender, Syncfusion.Windows.ComponentModel.SyncfusionRoutedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            System.Windows.Controls.ContextMenu originalMenu = GridDataControlAttachedProperty.GetRememberedContextMenu (control);
            // Whatever was captured on Loaded is put back, including null.
            control.ContextMenu = originalMenu;
        }

        /// <summary>
        /// In order to give the MainPage the capability to take over the interpretation about the view's editing
        /// status, we declared a POCO class StatusExchanger which contains a boolean variable IsViewInEditing.
        /// </summary>
        /// <param name="sender">DependencyProperty initialization parameter</param>
        /// <param name="args">DependencyProperty initialization parameter</param>
        private static void OnStatusExchangerChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            // Null detaches the handlers. The handlers read the current exchanger when they run,
            // so they always update the object set most recently.
            if ((StatusExchanger)args.NewValue != null)
            {
                control.CurrentCellStartEditing += new GridCancelRoutedEventHandler (control_CurrentCellStartEditing_status);
                control.CurrentCellEditingComplete += new GridRoutedEventHandler (control_CurrentCellEditingComplete_status);
            }
            else
            {
                control.CurrentCellStartEditing -= new GridCancelRoutedEventHandler (control_CurrentCellStartEditing_status);
                control.CurrentCellEditingComplete -= new GridRoutedEventHandler (control_CurrentCellEditingComplete_status);
            }
        }

        public static StatusExchanger GetStatusExchanger (DependencyObject obj)
        {
            return (StatusExchanger)obj.GetValue (StatusExchangerProperty);
        }

        public static void SetStatusExchanger (DependencyObject obj, StatusExchanger value)
        {
            obj.SetValue (StatusExchangerProperty, value);
        }

        /// <summary>
        /// Change some flag property of status class to notify the outside application.
        /// </summary>
        /// <param name="sender">The control sends this event.</param>
        /// <param name="args">SyncfusionCancelRoutedEventArgs</param>
        private static void control_CurrentCellStartEditing_status (object sender, Syncfusion.Windows.ComponentModel.SyncfusionCancelRoutedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;

            // Read when the event fires, so replacing the exchanger redirects later updates to the
            // new object.
            StatusExchanger viewStatusObject = GetStatusExchanger (control);
            if (viewStatusObject != null)
            {
                // Stays true until CurrentCellEditingComplete sets it back to false.
                viewStatusObject.IsViewInEditing = true;
            }
        }

        /// <summary>
        /// Change the status object's flag to notify the editing state is complete.
        /// </summary>
        /// <param name="sender">The control sends this event.</param>
        /// <param name="args">Syncfusion.Windows.ComponentModel.SyncfusionRoutedEventArgs</param>
        private static void control_CurrentCellEditingComplete_status (object sender, Syncfusion.Windows.ComponentModel.SyncfusionRoutedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;

            StatusExchanger viewStatusObject = GetStatusExchanger (control);
            if (viewStatusObject != null)
            {
                viewStatusObject.IsViewInEditing = false;
            }
        }

        /// <summary>
        /// This property initialization is to add handlers to the SetFocusToTemplateTextBox
        /// attached property's value change event to enable it function - focus on the template textbox,
        /// while the textbox is displaying the associated cell value.
        /// </summary>
        /// <param name="sender">DependencyProperty initialization parameter</param>
        /// <param name="args">DependencyProperty initialization parameter</param>
        private static void OnSetFocusToTemplateTextBoxChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            if ((bool)args.NewValue)
            {
                // The callback runs only on a change, so this handler is never added twice in a
                // row.
                control.CurrentCellLoaded += control_CurrentCellLoaded;
            }
            else
            {
                control.CurrentCellLoaded -= control_CurrentCellLoaded;
            }
        }

        /// <summary>
        /// Focus on the template textbox once a new cell got editing loaded.
        /// </summary>
        /// <param name="sender">This control.</param>
        /// <param name="args">GridCurrentCellLoadedEventArgs</param>
        private static void control_CurrentCellLoaded (object sender, GridCurrentCellLoadedEventArgs args)
        {
            GridDataControl control = sender as GridDataControl;
            // Uses the same focusing routine that single-click editing calls after BeginEdit, so
            // text selection and caret placement are the same on both paths.
            SetFocusToCurrentCellTextBox (control);
        }

        public static bool GetSetFocusToTemplateTextBox (DependencyObject obj)
        {
            return (bool)obj.GetValue (SetFocusToTemplateTextBoxProperty);
        }

        public static void SetSetFocusToTemplateTextBox (DependencyObject obj, bool value)
        {
            obj.SetValue (SetFocusToTemplateTextBoxProperty, value);
        }

        /// <summary>
        /// Setter for our attached GridDataManager dependency property from code.
        /// </summary>
        public static void SetGridDataManager (GridDataControl element, GridDataControlAttachedProperty.GridDataManager value)
        {
            element.SetValue (GridDataManagerProperty, value);
        }

        /// <summary>
        /// Getter for our attached GridDataManager dependency property.
        /// </summary>
        public static GridDataControlAttachedProperty.GridDataManager GetGridDataManager (GridDataControl element)
        {
            return (GridDataControlAttachedProperty.GridDataManager)element.GetValue (GridDataManagerProperty);
        }

        /// <summary>
        /// Setter for our attached GridDataHelper dependency property from code.
        /// </summary>
        public static void SetGridDataHelper (GridDataControl element, GridDataControlAttachedProperty.GridDataHelper value)
        {
            element.SetValue (GridDataHelperProperty, value);
        }

        /// <summary>
        /// Getter for our attached GridDataHelper dependency property.
        /// </summary>
        public static GridDataControlAttachedProperty.GridDataHelper GetGridDataHelper (GridDataControl element)
        {
            return (GridDataControlAttachedProperty.GridDataHelper)element.GetValue (GridDataHelperProperty);
        }

        /// <summary>
        /// After changing the property value of GridDataHelperProperty, the code will initialize the attached property
        /// GridDataManagerProperty's listener collection to GridDataHelperProperty's inner collection, then any modification
        /// to the inner grid data manager's properties will trigger the event handler.
        /// </summary>
        /// <param name="sender">GridDataControl initialization parameter</param>
        /// <param name="e">DependencyProperty initialization parameter</param>
        private static void GridDataHelperChanged (DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            GridDataControl element = sender as GridDataControl;
            if (element == null)
            {
                // Any other element type throws, so this attached property is only valid on a
                // GridDataControl.
                throw new ArgumentException ("Element is not a GridDataControl");
            }

            // One manager for each grid: it is created with the first helper and then reused, so
            // switching helpers only moves the event subscriptions.
            GridDataControlAttachedProperty.GridDataManager manager = GetGridDataManager (element);
            if (manager == null)
            {
                manager = new GridDataControlAttachedProperty.GridDataManager (element);
                SetGridDataManager (element, manager);
            }

            // A null new value unhooks the old helper and leaves the manager without a helper.
            manager.InitializeListeningCollection (e.NewValue as GridDataControlAttachedProperty.GridDataHelper);
        }

        /// <summary>
        /// Hook up the visual style refinement on model loading.
        /// </summary>
        private static void OnRefineOnVisualStyleChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            if ((bool)args.NewValue)
            {
                control.ModelLoaded += control_ModelLoaded;
            }
            else
            {
                control.ModelLoaded -= control_ModelLoaded;
            }
        }

        public static bool GetRefineOnVisualStyle (DependencyObject obj)
        {
            return (bool)obj.GetValue (RefineOnVisualStyleProperty);
        }

        public static void SetRefineOnVisualStyle (DependencyObject obj, bool value)
        {
            obj.SetValue (RefineOnVisualStyleProperty, value);
        }

        /// <summary>
        /// Update control's style to fit visual style.
        /// </summary>
        /// <param name="sender">This control</param>
        /// <param name="e">EventArgs</param>
        private static void control_ModelLoaded (object sender, EventArgs e)
        {
            // The handler only applies to a GridDataControl; any other sender is ignored.
            if ((sender as GridDataControl) == null)
            {
                return;
            }

            (sender as GridDataControl).StyleManager = new GridDataStyleManager
            {
                ValueCellAppearance = new ValueCellAppearance (),
                // These identify the style of the cell selection in each case, as well as the current cell
                RowAppearence = new RowAppearence
                {
                    CurrentCellSelectionBackground = System.Windows.SystemColors.HighlightBrush,
                    CurrentCellSelectionForeground = System.Windows.SystemColors.HighlightTextBrush,
                    HighlightSelectionBackground = System.Windows.SystemColors.HighlightBrush,
                    HighlightSelectionForeground = System.Windows.SystemColors.HighlightTextBrush
                }
            };

            // Parts of cells selected using a drag command are always highlighted with this
            (sender as GridDataControl).Model.Options.HighlightSelectionBackground = System.Windows.SystemColors.HighlightBrush;
            (sender as GridDataControl).Model.Options.HighlightSelectionForeground = System.Windows.SystemColors.HighlightTextBrush;
            (sender as GridDataControl).Model.Options.CurrentCellBorderWidth = 2;
            (sender as GridDataControl).Model.Options.CurrentCellBorder = m_default_cell_border;
            (sender as GridDataControl).Model.HeaderStyle.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

            (sender as GridDataControl).BorderBrush = new System.Windows.Media.SolidColorBrush (System.Windows.Media.Color.FromRgb (100, 100, 100));
        }

        private static void OnAvoidKeysToEndEditChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            if ((bool)args.NewValue)
            {
                // The handler is wrapped in a new delegate, and the -= below removes it because
                // delegates compare by target and method.
                control.CellPreviewKeyDown += new GridCellKeyEventHandler (CurrentCellPreviewKeyDown);
            }
            else
            {
                control.CellPreviewKeyDown -= new GridCellKeyEventHandler (CurrentCellPreviewKeyDown);
            }
        }

        /// <summary>
        /// Set property to handle the special behavior about switching cells using left or right arrow key.
        /// With the DataControl default behavior, Left Arrow would end the cell editing state, this property
        /// here will help as a workaround to make the navigation between cells possible while using arrow key,
        /// in the same time won't end the cell editing state.
        /// </summary>
        public static bool GetAvoidKeysToEndEdit (DependencyObject obj)
        {
            return (bool)obj.GetValue (AvoidKeysToEndEditProperty);
        }

        public static void SetAvoidKeysToEndEdit (DependencyObject obj, bool value)
        {
            obj.SetValue (AvoidKeysToEndEditProperty, value);
        }

        /// <summary>
        /// The key down handler function to cancel default key down event but to change the
        /// content in cell's textbox instead.
        /// </summary>
        /// <param name="sender">The control send this event.</param>
        /// <param name="args">GridCellKeyEventArgs</param>
        private static void CurrentCellPreviewKeyDown (object sender, GridCellKeyEventArgs args)
        {
            GridDataControl control = sender as GridDataControl;

            // Acts only while a cell is being edited; outside an edit every key keeps the grid's
            // own behavior.
            if (control.Model.CurrencyManager.CurrentCell != null && control.Model.CurrencyManager.CurrentCell.IsEditing)
            {
                // We need to override the behavior of the Left and Right arrow key
                // to not end the cell edit.
                System.Windows.Controls.TextBox tb = control.Model.CurrencyManager.CurrentCell.Renderer.CurrentCellUIElement as System.Windows.Controls.TextBox;

                // Caret handling applies only when the editor element is itself a TextBox. Other
                // editors still get the F2 handling below.
                if (tb != null)
                {
                    // EditingCommands move the caret by one character or, with Shift held, extend
                    // the selection by one character, all inside the box. Example: with the caret
                    // at 3 in "12.5", Left puts it at 2 and the cell stays in edit.
                    if (args.Key == System.Windows.Input.Key.Left)
                    {
                        if (System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.LeftShift) ||
                            System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.RightShift))
                        {
                            System.Windows.Documents.EditingCommands.SelectLeftByCharacter.Execute (null, tb);
                        }
                        else
                        {
                            System.Windows.Documents.EditingCommands.MoveLeftByCharacter.Execute (null, tb);
                        }
                    }
                    else if (args.Key == System.Windows.Input.Key.Right)
                    {
                        if (System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.LeftShift) ||
                            System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.RightShift))
                        {
                            System.Windows.Documents.EditingCommands.SelectRightByCharacter.Execute (null, tb);
                        }
                        else
                        {
                            System.Windows.Documents.EditingCommands.MoveRightByCharacter.Execute (null, tb);
                        }
                    }

                    // All four arrows are handled and cancelled, so the grid never sees them
                    // during the edit: Up and Down do nothing, and Left and Right only move the
                    // caret.
                    if (args.Key == System.Windows.Input.Key.Left || args.Key == System.Windows.Input.Key.Right ||
                        args.Key == System.Windows.Input.Key.Up || args.Key == System.Windows.Input.Key.Down)
                    {
                        args.Handled = true;
                        args.Cancel = true;
                    }
                }

                // F2 is swallowed during any edit, whatever the editor type.
                if (args.Key == System.Windows.Input.Key.F2)
                {
                    args.Handled = true;
                    args.Cancel = true;
                }
            }
        }

        #region Invoke edit mode on single click active cell

        /// <summary>
        /// Invoke the cell to the editing mode at the single click time.
        /// </summary>
        /// <param name="sender">DependencyProperty initialization parameter</param>
        /// <param name="args">DependencyProperty initialization parameter</param>
        private static void OnSingleClickActiveCellToEnterEditChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            if ((bool)args.NewValue)
            {
                // Resets the per-grid state before the handlers are attached, so values left over
                // from an earlier enable cannot start an edit.
                SetLastActiveCell (control, new RowColumnIndex ());
                SetIsNavigatingOverKey (control, false);
                SetIsRightMouseClick (control, false);

                // Eight handlers work together. Clicks and key-driven activations record
                // LastActiveCell, keys set IsNavigatingOverKey, deactivation and loss of the
                // current cell reset the record, and right presses set IsRightMouseClick.
                // control.Model must exist when the property is set.
                control.Model.SelectionChanged += Model_SelectionChanged1;
                control.RecordsSelectionChanged += control_RecordsSelectionChanged;
                control.CurrentCellDeactivated += control_CurrentCellDeactivated;
                control.CurrentCellActivated += InternalGrid_CurrentCellActivated;
                control.CellClick += InternalGrid_CellClick;
                control.CellPreviewKeyDown += InternalGrid_CurrentCellPreviewKeyDown1;
                control.CurrentCellStartEditing += InternalGrid_CurrentCellStartEditing;
                control.PreviewMouseRightButtonDown += control_PreviewMouseRightButtonDown;
            }
            else
            {
                control.Model.SelectionChanged -= Model_SelectionChanged1;
                control.RecordsSelectionChanged -= control_RecordsSelectionChanged;
                control.CurrentCellDeactivated -= control_CurrentCellDeactivated;
                control.CurrentCellActivated -= InternalGrid_CurrentCellActivated;
                control.CellClick -= InternalGrid_CellClick;
                control.CellPreviewKeyDown -= InternalGrid_CurrentCellPreviewKeyDown1;
                control.CurrentCellStartEditing -= InternalGrid_CurrentCellStartEditing;
                control.PreviewMouseRightButtonDown -= control_PreviewMouseRightButtonDown;
            }
        }

        /// <summary>
        /// Handle the preview mouse right button down state setting.
        /// </summary>
        /// <param name="sender">This control.</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private static void control_PreviewMouseRightButtonDown (object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            GridDataControl control = sender as GridDataControl;
            // Runs in the preview phase, before CellClick, so the click handler can tell that the
            // click came from the right button.
            SetIsRightMouseClick (control, true);
        }

        public static bool GetSingleClickActiveCellToEnterEdit (DependencyObject obj)
        {
            return (bool)obj.GetValue (SingleClickActiveCellToEnterEditProperty);
        }

        public static void SetSingleClickActiveCellToEnterEdit (DependencyObject obj, bool value)
        {
            obj.SetValue (SingleClickActiveCellToEnterEditProperty, value);
        }

        /// <summary>
        /// Change cell navigating mode by key property to false.
        /// </summary>
        /// <param name="sender">This control.</param>
        /// <param name="args">SyncfusionCancelRoutedEventArgs</param>
        private static void InternalGrid_CurrentCellStartEditing (object sender, Syncfusion.Windows.ComponentModel.SyncfusionCancelRoutedEventArgs args)
        {
            GridDataControl control = sender as GridDataControl;
            // Editing has begun, so any pending key-navigation flag is dropped; otherwise a later
            // activation not caused by a key would be recorded as keyboard navigation.
            SetIsNavigatingOverKey (control, false);
        }

        /// <summary>
        /// Handle the continual editing tech between two cells.
        /// </summary>
        /// <param name="sender">This control.</param>
        /// <param name="args">GridCellKeyEventArgs</param>
        private static void InternalGrid_CurrentCellPreviewKeyDown1 (object sender, GridCellKeyEventArgs args)
        {
            GridDataControl control = sender as GridDataControl;
            // Only for a real data cell: a column index of 0 or more and a row below the header.
            if (control.Model.CurrencyManager.CurrentCell != null && control.Model.CurrencyManager.CurrentCell.HasCurrentCell &&
                control.Model.CurrencyManager.CurrentCell.ColumnIndex >= 0 && control.Model.CurrencyManager.CurrentCell.RowIndex > 0)
            {
                switch (args.Key)
                {
                case System.Windows.Input.Key.Right:
                {
                    // Arrow keys count only outside editing. Return and Tab below count whether or
                    // not a cell is being edited.
                    if (!control.Model.CurrencyManager.CurrentCell.IsEditing)
                    {
                        EnableNavigatingOverKey (control, GridDirectionType.Right);
                    }

                    break;
                }
                case System.Windows.Input.Key.Left:
                {
                    if (!control.Model.CurrencyManager.CurrentCell.IsEditing)
                    {
                        EnableNavigatingOverKey (control, GridDirectionType.Left);
                    }

                    break;
                }
                case System.Windows.Input.Key.Up:
                {
                    if (!control.Model.CurrencyManager.CurrentCell.IsEditing)
                    {
                        EnableNavigatingOverKey (control, GridDirectionType.Up);
                    }

                    break;
                }
                case System.Windows.Input.Key.Down:
                {
                    if (!control.Model.CurrencyManager.CurrentCell.IsEditing)
                    {
                        EnableNavigatingOverKey (control, GridDirectionType.Down);
                    }

                    break;
                }
                // Return searches to the right, the same way the Right key does.
                case System.Windows.Input.Key.Return:
                {
                    EnableNavigatingOverKey (control, GridDirectionType.Right);

                    break;
                }
                case System.Windows.Input.Key.Tab:
                {
                    // Shift+Tab searches to the left and plain Tab to the right.
                    if (System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.LeftShift) || System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.RightShift))
                    {
                        EnableNavigatingOverKey (control, GridDirectionType.Left);
                    }
                    else
                    {
                        EnableNavigatingOverKey (control, GridDirectionType.Right);
                    }

                    break;
                }
                }
            }
        }

        /// <summary>
        /// Get next cell info.
        /// </summary>
        /// <param name="control">GridDataControl</param>
        /// <param name="direction">GridDirectionType</param>
        private static void EnableNavigatingOverKey (GridDataControl control, GridDirectionType direction)
        {
            // Starts from the current cell. GetNextEnabledCell moves these copies, but only its
            // bool result is used here.
            int row = control.Model.CurrencyManager.CurrentCell.RowIndex;
            int col = control.Model.CurrencyManager.CurrentCell.ColumnIndex;

            // The flag is set only if an enabled, visible target exists, so a key press at the
            // grid's edge leaves the flag unset.
            if (GetNextEnabledCell (control, direction, ref row, ref col))
            {
                SetIsNavigatingOverKey (control, true);
            }
        }

        /// <summary>
        /// Get the next valid cell info.
        /// </summary>
        /// <param name="control">GridDataControl</param>
        /// <param name="direction">GridDirectionType</param>
        /// <param name="row">row index</param>
        /// <param name="col">column index</param>
        /// <returns>whether the next cell exists</returns>
        private static bool GetNextEnabledCell (GridDataControl control, GridDirectionType direction, ref int row, ref int col)
        {
            // Saved so that the position can be put back when no target is found.
            int originalRow = row;
            int originalCol = col;

            int rowCount = control.Model.RowCount; // constant entire function
            int colCount = control.Model.ColumnCount; // constant entire function
            // Needed only as the out argument of GetHidden; its value is not read.
            int testWidth = 0;
            bool tabToCell = false;

            switch (direction)
            {
            case GridDirectionType.Right: // Right key
            {
                // Right scans rightward along the row, then wraps to the following rows, until an
                // enabled, non-hidden cell is found or the rows run out. Row 0, the header, is
                // never searched.
                while (!tabToCell &&
                       row > 0   &&
                       row < rowCount)
                {
                    while (!tabToCell &&  // Search in all columns of current row.
                           col > -1   &&
                           col < colCount)
                    {
                        // Incremented before the test, so the starting cell itself is never
                        // chosen.
                        col++;

                        // When col reaches colCount, no cell is tested and the inner loop ends.
                        if (row < rowCount  &&
                            col < colCount)
                        {
                            tabToCell = control.Model [row, col].Enabled;
                        }

                        // A hidden column is passed over even when its cell is enabled.
                        if (tabToCell &&
                            ((Syncfusion.Windows.Controls.Scroll.ILineSizeHost)control.Model.ColumnWidths).GetHidden (col, out testWidth)) // Cell is hidden?
                        {
                            tabToCell = false;
                        }
                    }

                    if (!tabToCell) // If not found, find in next row.
                    {
                        // Wraps to the next row. Because col is incremented before each test, the
                        // first column tested there is 1. Example: from (2,3) with 5 columns and
                        // (2,4) disabled, the search tests (2,4), col reaches 5, and the next test
                        // is (3,1).
                        col = 0;
                        row++;
                    }
                }

                break;
            }

            case GridDirectionType.Left: // Left key
            {
                // Left mirrors Right: it scans leftward, then wraps to earlier rows, and stops
                // before row 0, so the header is never chosen.
                while (!tabToCell &&
                       row > 0)
                {
                    while (!tabToCell &&  // Search in all columns of current row.
                           col > -1)
                    {
                        // Example: at (3,0), col becomes -1 and nothing is tested, so the search
                        // wraps to row 2 starting from colCount, and the first column tested there
                        // is colCount-1.
                        col--;

                        if (col > -1)
                        {
                            tabToCell = control.Model [row, col].Enabled;
                        }

                        if (tabToCell &&
                            ((Syncfusion.Windows.Controls.Scroll.ILineSizeHost)control.Model.ColumnWidths).GetHidden (col, out testWidth)) // Cell is hidden?
                        {
                            tabToCell = false;
                        }
                    }

                    if (!tabToCell) // If not found, find in previous row.
                    {
                        // Set to colCount so that the pre-decrement makes the last column the
                        // first one tested.
                        col = colCount;
                        row--;
                    }
                }

                break;
            }

            case GridDirectionType.Up: // Up key
            {
                // Up and Down test only the single cell one row away in the same column. Reaching
                // row 0 or a row past the end counts as not found.
                row--;

                if (row > 0)
                {
                    tabToCell = control.Model [row, col].Enabled;
                }

                break;
            }

            case GridDirectionType.Down: // Down key
            {
                row++;

                if (row < rowCount)
                {
                    tabToCell = control.Model [row, col].Enabled;
                }

                break;
            }
            }

            if (!tabToCell) // Not found, back to original cell.
            {
                row = originalRow;
                col = originalCol;
            }

            // True means that row and col now name the target cell.
            return tabToCell;
        }

        /// <summary>
        /// Make current cell enter into edit mode.
        /// </summary>
        /// <param name="control">The control to be processed.</param>
        private static void MakeCurrentCellIntoEditMode (GridDataControl control)
        {
            // BeginEdit is called only from a resting state, never while the cell is already
            // editing or an edit is starting or ending.
            if (control.Model.CurrencyManager.CurrentCell != null    &&
                !control.Model.CurrencyManager.CurrentCell.IsEditing &&
                !control.Model.CurrencyManager.CurrentCell.IsInBeginEdit &&
                !control.Model.CurrencyManager.CurrentCell.IsInEndEdit)
            {
                // The result of BeginEdit is not checked; focus is moved to the editor either way.
                bool retVal = control.Model.CurrencyManager.CurrentCell.BeginEdit ();
                SetFocusToCurrentCellTextBox (control);
            }
        }

        /// <summary>
        /// Set focus to the cell's textbox control so that user can directly input character into the textbox.
        /// </summary>
        /// <param name="control">The control to be processed.</param>
        private static void SetFocusToCurrentCellTextBox (GridDataControl control)
        {
            if (control.Model.CurrencyManager.CurrentCell.Renderer != null)
            {
                // The editor element may be the text box itself or a container, so a TextBox is
                // looked up inside it.
                System.Windows.UIElement cellUIElement = control.Model.CurrencyManager.CurrentCell.Renderer.CurrentCellUIElement;
                if (cellUIElement != null)
                {
                    System.Windows.Controls.TextBox textbox = (cellUIElement as System.Windows.FrameworkElement).FindElementOfType<System.Windows.Controls.TextBox> ();
                    if (textbox == null)
                    {
                        // No text box is found, so the editor element takes the focus itself.
                        cellUIElement.Focus ();
                    }
                    else
                    {
                        textbox.Focus ();
                        if (textbox != null)
                        {
                            var cellRenderer = (control.Model.CurrencyManager.CurrentCell.Renderer as GridCellDataBoundTemplateRendererExt);
                            // If the renderer is the extended template renderer and reports
                            // IsInTextInput, all text is selected; otherwise the caret goes after
                            // the last character, for example index 4 in "12.5".
                            if (cellRenderer != null && cellRenderer.IsInTextInput)
                            {
                                textbox.SelectAll ();
                            }
                            else
                            {
                                textbox.CaretIndex = textbox.Text.Length;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handle the single click event.
        /// </summary>
        /// <param name="sender">This control.</param>
        /// <param name="e">GridCellClickEventArgs</param>
        private static void InternalGrid_CellClick (object sender, GridCellClickEventArgs e)
        {
            GridDataControl control = sender as GridDataControl;

            // Compares the clicked cell with the one recorded by the previous click or by key
            // navigation.
            RowColumnIndex index = GetLastActiveCell (control);
            RowColumnIndex currentCell = new RowColumnIndex
            {
                RowIndex = e.RowIndex,
                ColumnIndex = e.ColumnIndex
            };

            // A second click on the recorded cell begins editing, unless it was a right click or
            // Ctrl is held.
            if (currentCell == index)
            {
                bool isRightMouseClick = GetIsRightMouseClick (control);
                if (!isRightMouseClick &&
                    !System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.LeftCtrl) &&
                    !System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.RightCtrl))
                {
                    MakeCurrentCellIntoEditMode (control);
                }
            }
            else
            {
                // A first click on a cell only records it. Example: a click on (4,2) records it,
                // and a second left click on (4,2) begins the edit.
                SetLastActiveCell (control, currentCell);
            }

            // Cleared after every click, so the right-press flag lasts for exactly one CellClick.
            SetIsRightMouseClick (control, false);
        }

        private static void InternalGrid_CurrentCellActivated (object sender, Syncfusion.Windows.ComponentModel.SyncfusionRoutedEventArgs args)
        {
            GridDataControl control = sender as GridDataControl;

            // Only activations caused by navigation keys are recorded here; mouse activations are
            // recorded by the click handler.
            bool isNavigatingOverKey = GetIsNavigatingOverKey (control);
            if (isNavigatingOverKey)
            {
                RowColumnIndex index = GetLastActiveCell (control);

                if (control.Model.CurrencyManager.CurrentCell != null)
                {
                    // Copies the newly current cell, so a single click on it afterwards already
                    // begins editing.
                    index.ColumnIndex = control.Model.CurrencyManager.CurrentCell.ColumnIndex;
                    index.RowIndex = control.Model.CurrencyManager.CurrentCell.RowIndex;
                }

                SetLastActiveCell (control, index);
                SetIsNavigatingOverKey (control, false);
            }
        }

        private static void control_CurrentCellDeactivated (object sender, Syncfusion.Windows.Controls.Grid.GridCurrentCellDeactivatedEventArgs args)
        {
            GridDataControl control = sender as GridDataControl;

            // (-1,-1) never equals a clicked cell, so the first click after a deactivation only
            // records that cell.
            RowColumnIndex index = new RowColumnIndex
            {
                ColumnIndex = -1,
                RowIndex = -1
            };

            SetLastActiveCell (control, index);
        }

        private static void Model_SelectionChanged1 (object sender, Syncfusion.Windows.Controls.Grid.GridSelectionChangedEventArgs e)
        {
            GridDataTableModel model = (GridDataTableModel)sender;
            // The sender is the table model. The grid is found by walking up from the model's
            // inner grid element, and nothing happens if no GridDataControl encloses it.
            GridDataControl control = ((FrameworkElement)model.Grid).FindParentElementOfType<GridDataControl> ();
            if (control == null)
            {
                return;
            }

            RowColumnIndex index = GetLastActiveCell (control);

            // The record is reset only when the selection change leaves no current cell.
            if (control.Model.CurrencyManager.CurrentCell != null && (!control.Model.CurrencyManager.CurrentCell.HasCurrentCell))
            {
                index.ColumnIndex = -1;
                index.RowIndex = -1;
                SetLastActiveCell (control, index);
            }
        }

        /// <summary>
        /// Set the cell row index column index to -1 once selection been changed.
        /// </summary>
        /// <param name="sender">This control.</param>
        /// <param name="e">GridDataRecordsSelectionChangedEventArgs</param>
        private static void control_RecordsSelectionChanged (object sender, Syncfusion.Windows.Controls.Grid.GridDataRecordsSelectionChangedEventArgs e)
        {
            GridDataControl control = sender as GridDataControl;

            RowColumnIndex index = GetLastActiveCell (control);

            // Same rule as for model selection: the record is reset only when no current cell
            // remains.
            if (control.Model.CurrencyManager.CurrentCell != null && !control.Model.CurrencyManager.CurrentCell.HasCurrentCell)
            {
                index.ColumnIndex = -1;
                index.RowIndex = -1;
                SetLastActiveCell (control, index);
            }
        }

        public static RowColumnIndex GetLastActiveCell (DependencyObject obj)
        {
            return (RowColumnIndex)obj.GetValue (LastActiveCellProperty);
        }

        public static void SetLastActiveCell (DependencyObject obj, RowColumnIndex value)
        {
            obj.SetValue (LastActiveCellProperty, value);
        }

        public static bool GetIsNavigatingOverKey (DependencyObject obj)
        {
            return (bool)obj.GetValue (IsNavigatingOverKeyProperty);
        }

        public static void SetIsNavigatingOverKey (DependencyObject obj, bool value)
        {
            obj.SetValue (IsNavigatingOverKeyProperty, value);
        }

        public static bool GetIsRightMouseClick (DependencyObject obj)
        {
            return (bool)obj.GetValue (IsRightMouseClickProperty);
        }

        public static void SetIsRightMouseClick (DependencyObject obj, bool value)
        {
            obj.SetValue (IsRightMouseClickProperty, value);
        }

        #endregion // Invoke edit mode on single click active cell

        #region handle columns beyond the lower visible limit.

        /// <summary>
        /// By default, grid control's lower visible limit is 1, which means column width couldn't be smaller than
        /// 1. This would introduce a problem: 
        /// 1) in WizardPane, the column definition is not included in table, the
        /// column's width will never be popped up from binding data.
        /// 2) sometime after resizing the main panel, we have to explicitly change the column width, which forces us
        /// to change the column width smaller than 1, otherwise we couldn't get a smooth UI view. This problem would
        /// also occur in the MainPage area
        /// 
        /// To handle this problem, we use some workaround by using attached property: MinColumnWidth (can't change the 
        /// lower visible limit property by default property method in DataControl grid, so we need to access it in the
        /// column resizing event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void OnMinColumnWidthChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            // Values of 0 or more attach the clamp handler, and a negative value removes it.
            if ((int)args.NewValue >= 0)
            {
                control.ResizingColumns += dataGrid_ResizingColumns;
            }
            else
            {
                control.ResizingColumns -= dataGrid_ResizingColumns;
            }
        }

        public static int GetMinColumnWidth (DependencyObject obj)
        {
            return (int)obj.GetValue (MinColumnWidthProperty);
        }

        public static void SetMinColumnWidth (DependencyObject obj, int value)
        {
            obj.SetValue (MinColumnWidthProperty, value);
        }

        private static void dataGrid_ResizingColumns (object sender, GridResizingColumnsEventArgs args)
        {
            GridDataControl control = sender as GridDataControl;
            if (control == null)
            {
                return;
            }

            // Read on every resize, so a new minimum takes effect at once.
            int minColumnWidth = GetMinColumnWidth (control);
            // Example: with MinColumnWidth 20, a drag to 5 pixels becomes 20, while a drag to 30
            // is left unchanged.
            if (args.Width < minColumnWidth)
            {
                args.Width = minColumnWidth;
            }
        }

        #endregion // handle columns beyond the lower visible limit.

        #region Support multiple item selection events

        public static System.Collections.IList GetBindingSelectedItems (DependencyObject obj)
        {
            return (System.Collections.IList)obj.GetValue (BindingSelectedItemsProperty);
        }

        public static void SetBindingSelectedItems (DependencyObject obj, System.Collections.IList value)
        {
            obj.SetValue (BindingSelectedItemsProperty, value);
        }

        /// <summary>
        /// Handle Selected Items' Initial DependencyProperty ValueChanged event
        /// If: oldValue is null, and newValue is Not null, register RecordsSelectionChanged event handler
        /// Else If: oldValue is Not null, and newValue is null, unregister RecordsSelectionChanged event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void OnBindingSelectedItemsChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            // Swapping one non-null list for another keeps the single subscription, and the
            // handler reads the current list each time it runs.
            if (args.NewValue != null && args.OldValue == null)
            {
                control.RecordsSelectionChanged += OnControlSelectionChanged;
            }
            else if (args.NewValue == null && args.OldValue != null)
            {
                control.RecordsSelectionChanged -= OnControlSelectionChanged;
            }
        }

        /// <summary>
        /// Handle Data Control SelectionChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void OnControlSelectionChanged (object sender, Syncfusion.Windows.Controls.Grid.GridDataRecordsSelectionChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            System.Collections.IList bindingSelectedItems = GetBindingSelectedItems (control);

            // The list is updated incrementally: this event's AddedItems are appended to the
            // items selected in earlier events, and RemovedItems are then removed.
            foreach (object obj in args.AddedItems)
            {
                // Items already in the list are skipped, so this handler never adds duplicates.
                if (!bindingSelectedItems.Contains (obj))
                {
                    bindingSelectedItems.Add (obj);
                }
            }

            foreach (object obj in args.RemovedItems)
            {
                bindingSelectedItems.Remove (obj);
            }
        }

        #endregion Support multiple item selection events

        public static CheckStatusDelegate GetCheckCellStatus (DependencyObject obj)
        {
            return (CheckStatusDelegate)obj.GetValue (CheckCellStatusProperty);
        }

        public static void SetCheckCellStatus (DependencyObject obj, CheckStatusDelegate value)
        {
            obj.SetValue (CheckCellStatusProperty, value);
        }

        private static void OnCheckCellStatusChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            // Needs control.Model and its Grid to exist at the moment the delegate is set.
            if (args.NewValue != null)
            {
                control.Model.QueryCellInfo += new GridQueryCellInfoEventHandler (Model_QueryCellInfo_CellStatus);
                control.Model.Grid.CellCommentOpening += Grid_CellCommentOpening;
            }
            else
            {
                control.Model.QueryCellInfo -= new GridQueryCellInfoEventHandler (Model_QueryCellInfo_CellStatus);
                control.Model.Grid.CellCommentOpening -= Grid_CellCommentOpening;
            }
        }

        /// <summary>
        /// Check cell status to decorate cell.
        /// 1. Set cell foreground color.
        /// 2. Init cell border if cell embellisher has existed.
        /// </summary>
        private static void Model_QueryCellInfo_CellStatus (object sender, GridQueryCellInfoEventArgs e)
        {
            // Runs for every queried cell, headers included, so header cells get the sortable type
            // before the data-cell checks below return early.
            if (e.Style.CellType == m_header_cell_type)
            {
                e.Style.CellType = m_sortable_cell_type;
            }

            GridDataTableModel model = (GridDataTableModel)sender;
            // The grid is found above the model's inner grid element; without it there is no
            // delegate to read.
            GridDataControl control = ((FrameworkElement)model.Grid).FindParentElementOfType<GridDataControl> ();
            if (control == null)
            {
                return;
            }

            GridDataStyleInfo styleInfo = e.Style as GridDataStyleInfo;
            if (styleInfo == null)
            {
                return;
            }

            GridDataTableStyleInfoIdentity cellId = styleInfo.CellIdentity;
            if (cellId == null)
            {
                return;
            }

            DataRowView drView = cellId.Record as DataRowView;
            if (drView == null)
            {
                return;
            }

            DataRow record = drView.Row;
            if (record == null)
            {
                return;
            }
            
            // Read on each query, so a replaced delegate restyles cells the next time they are
            // queried.
            CheckStatusDelegate checkHandler = GetCheckCellStatus (control);
            if (checkHandler == null)
            {
                return;
            }

            // Remove the resize rows mouse controller from the control.
            if (control.Model.Grid != null && control.Model.Grid.MouseControllerDispatcher != null)
            {
                // Checked on every query; the controller is removed only while Find still returns
                // it.
                Syncfusion.Windows.Controls.Scroll.IMouseController mouseController =
                    control.Model.Grid.MouseControllerDispatcher.Find ("ResizeRowsMouseController");
                if (mouseController != null)
                {
                    control.Model.Grid.MouseControllerDispatcher.Remove (mouseController);
                }
            }

            // Call the delegate to set the cell status and custom the cell fore color and append tool tip to notify user. 
            if (e.Cell.RowIndex > 0 && cellId.Column != null)
            {
                // Called only for data rows, since row 0 is the header. The returned CellData
                // applies its own style to the cell.
                CellData status = checkHandler (record, cellId.Column.MappingName);

                status.SetCellStyle (styleInfo);
                // Asks the inner grid to repaint after each styled query.
                control.Model.Grid.InvalidateVisual (true);
            }
        }

        private static void Grid_CellCommentOpening (object sender, GridCellCommentOpeningEventArgs e)
        {
            // The sender is the inner grid. The outer GridDataControl above it supplies the cell's
            // style info.
            GridDataControlBaseImpl g = sender as GridDataControlBaseImpl;
            GridDataControl control = g.FindParentElementOfType<GridDataControl> ();
            GridDataStyleInfo styleInfo = control.Model [e.Cell.RowIndex, e.Cell.ColumnIndex] as GridDataStyleInfo;

            GridDataTableStyleInfoIdentity cellId = styleInfo.CellIdentity;
            if (cellId == null)
            {
                return;
            }

            DataRowView drView = cellId.Record as DataRowView;
            if (drView == null)
            {
                return;
            }

            DataRow record = drView.Row;
            if (record == null)
            {
                return;
            }

            if (e.Cell.RowIndex > 0 && cellId.Column != null)
            {
                // Build the tooltip contents for overridden, changed or erroneous cells.
                BaseCell baseCell = record [cellId.Column.MappingName] as BaseCell;
                // Filled for the TopRight override tooltip only. The TopLeft tooltips build their
                // own text.
                System.Text.StringBuilder sb = new System.Text.StringBuilder ();

                string originalValue;
                string overriddenValue;
                string differenceValue;
                string changedOldValue;
                string changedNewValue;
                string changedDifferenceValue;
                // The TopRight corner shows override details; the TopLeft corner shows
                // model-change details and formula errors.
                if (string.Compare (e.Corner, "TopRight") == 0)
                {
                    // Only an overridden value or formula, or overridden units, produce this
                    // tooltip.
                    if (baseCell.ValueOrFormula_Override || baseCell.Units_Override)
                    {
                        baseCell.GetOverridenInfo (out originalValue, out overriddenValue, out differenceValue);

                        // Rollup cells get a header, fixed content and the difference; other cells
                        // list the original and the overridden values.
                        if (baseCell is RollupCell)
                        {
                            sb.Append (
                                TakeoffWorkbookPanePlugin.MyPlugin.TryGetString ("TakeoffPlugin_Rollup_Override_Tooltip_Header") +
                                Environment.NewLine + Environment.NewLine);
                            sb.Append (TakeoffWorkbookPanePlugin.MyPlugin.TryGetString ("TakeoffPlugin_Rollup_Override_Tooltip_Content"));

                            // The difference line is added only when a difference value exists.
                            if (!string.IsNullOrEmpty (differenceValue))
                            {
                                sb.Append (TakeoffWorkbookPanePlugin.MyPlugin.TryGetString ("TakeoffPlugin_Difference_Value") + @" " +
                                           differenceValue);
                            }
                        }
                        else
                        {
                            sb.Append (TakeoffWorkbookPanePlugin.MyPlugin.TryGetString (
                                "TakeoffPlugin_Override_Tooltip_Title") + Environment.NewLine +
                                       Environment.NewLine);
                            sb.Append (TakeoffWorkbookPanePlugin.MyPlugin.TryGetString ("TakeoffPlugin_Original_Value") + @" " +
                                       originalValue + Environment.NewLine);
                            sb.Append (TakeoffWorkbookPanePlugin.MyPlugin.TryGetString ("TakeoffPlugin_Override_Value") + @" " +
                                       overriddenValue);

                            if (!string.IsNullOrEmpty (differenceValue))
                            {
                                sb.Append (Environment.NewLine + TakeoffWorkbookPanePlugin.MyPlugin.TryGetString (
                                               "TakeoffPlugin_Difference_Value") + @" " + differenceValue);
                            }
                        }

                        // Clearing ContentTemplate makes the popup show the Label directly instead
                        // of through a template.
                        System.Windows.Controls.ContentControl popup = e.Popup;
                        popup.ContentTemplate = null;
                        popup.Content = new System.Windows.Controls.Label ()
                        {
                            Padding = new Thickness (5, 5, 5, 5),
                            Background = System.Windows.Media.Brushes.LightGoldenrodYellow,
                            BorderBrush = System.Windows.Media.Brushes.DimGray,
                            BorderThickness = new Thickness (0x2, 0x2, 0x2, 0x2),
                            Content = sb.ToString ()
                        };
                    }
                }

                // On TopLeft, the changed-info label is built first. If the cell also has an
                // error, the error label assigned below replaces it, so the error message wins.
                if (baseCell.PropertyStatus != Autodesk.Pelvotor.Api.Takeoff.ModelRefreshPropertyStatus.PropertyStatus_None &&
                    string.Compare (e.Corner, "TopLeft") == 0)
                {
                    System.Text.StringBuilder changedStringBuilder = new System.Text.StringBuilder ();
                    baseCell.GetChangedInfo (out changedOldValue, out changedNewValue, out changedDifferenceValue);
                    changedStringBuilder.Append (
                        TakeoffWorkbookPanePlugin.MyPlugin.TryGetString ("TakeoffPlugin_Changed_Tooltip_Title") + Environment.NewLine + Environment.NewLine);
                    changedStringBuilder.Append (TakeoffWorkbookPanePlugin.MyPlugin.TryGetString ("TakeoffPlugin_Old_Model_Value") + @" " +
                                          changedOldValue + Environment.NewLine);
                    changedStringBuilder.Append (
                        TakeoffWorkbookPanePlugin.MyPlugin.TryGetString ("TakeoffPlugin_New_Model_Value") + @" " +
                        changedNewValue);
                    if (!string.IsNullOrEmpty (changedDifferenceValue))
                    {
                        changedStringBuilder.Append (Environment.NewLine + TakeoffWorkbookPanePlugin.MyPlugin.TryGetString ("TakeoffPlugin_Difference_Value") + @" " +
                                              changedDifferenceValue);
                    }

                    System.Windows.Controls.ContentControl popup = e.Popup;
                    popup.ContentTemplate = null;
                    popup.Content = new System.Windows.Controls.Label ()
                                    {
                                        Padding = new Thickness (5, 5, 5, 5),
                                        Background = System.Windows.Media.Brushes.LightGoldenrodYellow,
                                        BorderBrush = System.Windows.Media.Brushes.DimGray,
                                        BorderThickness = new Thickness (0x2, 0x2, 0x2, 0x2),
                                        Content = changedStringBuilder.ToString ()
                                    };
                }

                // Needs both an error column and an error code other than none.
                if (baseCell.HasErrorColumn && baseCell.Error != LcTkFormulaErrorCode.LcTkFormulaErrorCodeNone &&
                    string.Compare (e.Corner, "TopLeft") == 0)
                {
                    string errorMessage;
                    // The error code is turned into text by LcTkFormula.
                    LcTkFormula.GetErrorMessageFromErrorCode (baseCell.Error, out errorMessage);
                    string errorTooltip =
                        TakeoffWorkbookPanePlugin.MyPlugin.TryGetString ("TakeoffPlugin_Error_Tooltip_Title") + Environment.NewLine + Environment.NewLine
                        + errorMessage;
                    
                    System.Windows.Controls.ContentControl popup = e.Popup;
                    popup.ContentTemplate = null;
                    popup.Content = new System.Windows.Controls.Label ()
                                    {
                                        Padding = new Thickness (5, 5, 5, 5),
                                        Background = System.Windows.Media.Brushes.LightGoldenrodYellow,
                                        BorderBrush = System.Windows.Media.Brushes.DimGray,
                                        BorderThickness = new Thickness (0x2, 0x2, 0x2, 0x2),
                                        Content = errorTooltip
                                    };
                }
            }
        }

        public static CellPos GetActiveCell (DependencyObject obj)
        {
            return (CellPos)obj.GetValue (ActiveCellProperty);
        }

        public static void SetActiveCell (DependencyObject obj, CellPos value)
        {
            obj.SetValue (ActiveCellProperty, value);
        }

        /// <summary>
        /// Handle Active Cell's Initial DependencyProperty ValueChanged event
        /// If: newValue is Not null, register CurrentCellActivated and CurrentCellDeactivated event handlers
        /// Else: unregister CurrentCellActivated and CurrentCellDeactivated event handlers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void OnActiveCellChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            // Removing before adding is needed because the two handlers set ActiveCell themselves,
            // which calls back here with a new non-null value; without it each activation would
            // add another subscription.
            if (args.NewValue != null)
            {
                control.CurrentCellActivated -= OnCurrentCellActivated;
                control.CurrentCellActivated += OnCurrentCellActivated;

                control.CurrentCellDeactivated -= CurrentCellDeactivated;
                control.CurrentCellDeactivated += CurrentCellDeactivated;
            }
            else
            {
                control.CurrentCellActivated -= OnCurrentCellActivated;
                control.CurrentCellDeactivated -= CurrentCellDeactivated;
            }
        }

        private static void CurrentCellDeactivated (object sender, Syncfusion.Windows.Controls.Grid.GridCurrentCellDeactivatedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;

            // A fresh CellPos in its invalid state is stored, so consumers get a position object
            // rather than null.
            CellPos selectedCell = new CellPos ();
            selectedCell.SetToInvalidPos ();
            SetActiveCell (control, selectedCell);
        }

        /// <summary>
        /// Set the property ValueInfo via the currentcell activated in the view.
        /// </summary>
        /// <param name="sender">The element that sends the notification</param>
        /// <param name="args">The event argument the event handler use</param>
        private static void OnCurrentCellActivated (object sender, Syncfusion.Windows.ComponentModel.SyncfusionRoutedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;

            // The model's CurrentCellState indices are grid indices; GetSingleCellPosition
            // translates them to table indices.
            int columnIndex = control.Model.CurrentCellState.ColumnIndex;
            int rowIndex = control.Model.CurrentCellState.RowIndex;
            CellPos selectedCell = GetSingleCellPosition (rowIndex, columnIndex, control);
            SetActiveCell (control, selectedCell);
        }

        #region Column visibility and width binding support

        public static string GetColumnVisibilityKeyName (DependencyObject obj)
        {
            return (string)obj.GetValue (ColumnVisibilityKeyNameProperty);
        }

        public static void SetColumnVisibilityKeyName (DependencyObject obj, string name)
        {
            obj.SetValue (ColumnVisibilityKeyNameProperty, name);
        }

        public static string GetColumnWidthKeyName (DependencyObject obj)
        {
            return (string)obj.GetValue (ColumnWidthKeyNameProperty);
        }

        public static void SetColumnWidthKeyName (DependencyObject obj, string name)
        {
            obj.SetValue (ColumnWidthKeyNameProperty, name);
        }

        /// <summary>
        /// Store DataTable for binding
        /// </summary>
        public static DataTable GetColumnVisibilities (DependencyObject obj)
        {
            return (DataTable)obj.GetValue (ColumnVisibilitiesProperty);
        }

        public static void SetColumnVisibilities (DependencyObject obj, DataTable visibilities)
        {
            obj.SetValue (ColumnVisibilitiesProperty, visibilities);
        }

        public static Dictionary<string, GridDataVisibleColumn> GetExistingColumns (DependencyObject obj)
        {
            return (Dictionary<string, GridDataVisibleColumn>)obj.GetValue (ExistingColumnsProperty);
        }

        public static void SetExistingColumns (DependencyObject obj, Dictionary<string, GridDataVisibleColumn> columns)
        {
            obj.SetValue (ExistingColumnsProperty, columns);
        }

        /// <summary>
        /// Store sorted columns
        /// </summary>
        public static Dictionary<string, System.ComponentModel.ListSortDirection> GetSortedColumns (DependencyObject obj)
        {
            return (Dictionary<string, System.ComponentModel.ListSortDirection>)obj.GetValue (SortedColumnsProperty);
        }

        public static void SetSortedColumns (DependencyObject obj, Dictionary<string, System.ComponentModel.ListSortDirection> columns)
        {
            obj.SetValue (SortedColumnsProperty, columns);
        }

        private static void UpdateSortedColumnsRecord (GridDataControl control)
        {
            // Both dictionaries are non-null here, because the only caller checks that first.
            Dictionary<string, System.ComponentModel.ListSortDirection> sortedColumns = GetSortedColumns (control);
            Dictionary<string, GridDataVisibleColumn> originalColumns = GetExistingColumns (control);

            // GetSortedColumns
            List<string> columnsBeingSorted = new List<string> ();
            // Names of the columns that are sorted at this moment.
            foreach (GridDataSortColumn sortColumn in control.SortColumns)
            {
                columnsBeingSorted.Add (sortColumn.ColumnName);
            }

            // GetColumnsNotBeingSortedAndNotBeingInvisible
            List<string> columnsNeedBeingRemoved = new List<string> ();
            foreach (string productKey in sortedColumns.Keys)
            {
                // An entry is dropped only when its column is visible but no longer sorted;
                // entries for hidden columns stay, so their sort comes back when they are shown
                // again. Example: record {A:Asc, B:Desc} with B hidden and only C sorted now: A is
                // removed, B stays and C is added.
                if (control.VisibleColumns.Contains (originalColumns [productKey]) && !columnsBeingSorted.Contains (productKey))
                {
                    columnsNeedBeingRemoved.Add (productKey);
                }
            }

            // CleanColumnsNotBeingSorted
            foreach (string productKey in columnsNeedBeingRemoved)
            {
                sortedColumns.Remove (productKey);
            }

            // GetRecord: To be More Precise, Record At The Very Moment
            foreach (GridDataSortColumn sortColumn in control.SortColumns)
            {
                // The indexer adds a missing key or overwrites an existing one, giving the current
                // direction for each sorted column.
                sortedColumns [sortColumn.ColumnName] = sortColumn.SortDirection;
            }
        }

        public static bool GetRenewExistingColumns (DependencyObject obj)
        {
            return (bool)obj.GetValue (RenewExistingColumnsProperty);
        }

        public static void SetRenewExistingColumns (DependencyObject obj, bool renewColumns)
        {
            obj.SetValue (RenewExistingColumnsProperty, renewColumns);
        }

        private static void OnRenewExsitingColumnsChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            DependencyObject control = (DependencyObject)sender;
            bool renewColumns = (bool)args.NewValue;

            // The two dictionaries are set together below, so a non-null ExistingColumns comes
            // with a non-null SortedColumns. Emptying them first also clears any reference to them
            // held elsewhere.
            if (GetExistingColumns (control) != null)
            {
                GetSortedColumns (control).Clear ();
                GetExistingColumns (control).Clear ();
            }

            // True gives empty dictionaries, which turns on column reuse and sort carrying in
            // OnDynamicColumnsChanged; false turns both off.
            if (renewColumns)
            {
                // ReInitialize Columns
                SetExistingColumns (control, new Dictionary<string, GridDataVisibleColumn> ());
                SetSortedColumns (control, new Dictionary<string, System.ComponentModel.ListSortDirection> ());
            }
            else
            {
                SetExistingColumns (control, null);
                SetSortedColumns (control, null);
            }
        }

        /// <summary>
        /// Store Column Infos
        /// </summary>
        public static List<DisplayColumnInfo> GetDynamicColumns (DependencyObject obj)
        {
            return (List<DisplayColumnInfo>)obj.GetValue (DynamicColumnsProperty);
        }

        public static void SetDynamicColumns (DependencyObject obj, List<DisplayColumnInfo> columns)
        {
            obj.SetValue (DynamicColumnsProperty, columns);
        }

        /// <summary>
        /// Handle binding process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void OnDynamicColumnsChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            Dictionary<string, GridDataVisibleColumn> originalColumns = GetExistingColumns (control);
            Dictionary<string, System.ComponentModel.ListSortDirection> sortedColumns = GetSortedColumns (control);
            // The sort state is recorded before any column changes, while VisibleColumns still
            // holds the old set.
            if (sortedColumns != null && originalColumns != null)
            {
                UpdateSortedColumnsRecord (control);
            }

            // A null list leaves the current columns and sorts as they are.
            if (args.NewValue == null)
            {
                return;
            }

            string _visibilityPath = GetColumnVisibilityKeyName (control as DependencyObject);
            string _widthPath = GetColumnWidthKeyName (control as DependencyObject);
            DataTable _dataTable = GetColumnVisibilities (control as DependencyObject);
            GridDataVisibleColumns columns = new GridDataVisibleColumns ();
            foreach (VM.DisplayColumnInfo displayColumnDescription in (List<DisplayColumnInfo>)args.NewValue)
            {
                GridDataVisibleColumn wizardColumn = null;
                string key = displayColumnDescription.ColumnName;

                // Dynamically Update Data Source
                if (originalColumns != null && originalColumns.ContainsKey (key) && !string.Equals (key, LcTkUtility.ConfigTableNameColumnName))
                {
                    // A reused column keeps its style and its bindings, and only the header text
                    // is updated. The config-table name column is never reused and is always
                    // rebuilt.
                    wizardColumn = originalColumns [key];
                    wizardColumn.HeaderText = displayColumnDescription.ColumnDisplayName;
                }
                else
                {
                    // New columns take their AllowSort from the grid.
                    wizardColumn = new GridDataVisibleColumn ();
                    wizardColumn.MappingName = key;
                    wizardColumn.AllowSort = control.AllowSort;
                    wizardColumn.HeaderText = displayColumnDescription.ColumnDisplayName;

                    // Rollup, calculation and numeric input columns get the value-and-units
                    // templates. Fixed and non-numeric columns get single text, except the status
                    // column, which gets an image.
                    switch (displayColumnDescription.ColumnType)
                    {
                    case VM.ColumnTypeEnum.RollupColumn:
                    case VM.ColumnTypeEnum.CalculationColumn:
                    case VM.ColumnTypeEnum.NumericInputColumn:
                    {
                        wizardColumn.ColumnStyle = CreateComplicatedColumnStyleForDataCell (wizardColumn, displayColumnDescription.ColumnType);
                        break;
                    }

                    case VM.ColumnTypeEnum.FixedColumn:
                    case VM.ColumnTypeEnum.NonNumericInputColumn:
                    {
                        if (wizardColumn.MappingName.Equals (LcTkUtility.ObjectTableStatusColumnName))
                        {
                            wizardColumn.ColumnStyle = CreateImageColumnStyleForDataCell ();
                        }
                        else
                        {
                            wizardColumn.ColumnStyle = CreateSimpleColumnStyleForDataCell (wizardColumn, displayColumnDescription.ColumnType);
                        }
                        break;
                    }
                    }

                    // Visibility and width bindings need the table, a visibility column name, and
                    // that column in the table.
                    if (_dataTable != null && !string.IsNullOrEmpty (_visibilityPath) && _dataTable.Columns.Contains (_visibilityPath))
                    {
                        // Rows.Find searches by primary key, here the column name.
                        DataRow dr = _dataTable.Rows.Find (displayColumnDescription.ColumnName);
                        if (dr != null)
                        {
                            // The view row is taken at the same position as the row in Rows, which
                            // relies on the default view keeping table order.
                            DataRowView drv = _dataTable.DefaultView [_dataTable.Rows.IndexOf (dr)];
                            if (drv != null)
                            {
                                SetVisibilityBinding (wizardColumn, drv, _visibilityPath);
                                SetWidthBinding (wizardColumn, drv, _widthPath);
                            }
                        }
                    }

                    // Stored for reuse next time. Remove before Add avoids the duplicate-key
                    // exception Add would throw for the config-name column, which is rebuilt even
                    // when it is already stored.
                    if (originalColumns != null)
                    {
                        if (originalColumns.ContainsKey (key))
                        {
                            originalColumns.Remove (key);
                        }

                        originalColumns.Add (key, wizardColumn);
                    }
                }

                columns.Add (wizardColumn);
            }

            // New columns are inserted at the front in order, pushing the old entries back; the
            // loop below trims everything past the new count. Example: 3 old and 2 new columns
            // give 5 entries after the inserts, then RemoveAt(2) runs three times and leaves the 2
            // new ones.
            for (int i = 0; i < columns.Count; i++)
            {
                GridDataVisibleColumn column = columns [i];
                control.VisibleColumns.Insert (i, column);
            }

            while (control.VisibleColumns.Count > columns.Count)
            {
                control.VisibleColumns.RemoveAt (columns.Count);
            }

            // Restore sort columns
            if (control.SortColumns.Count > 0)
            {
                // Sorts are cleared and rebuilt from the record, so only recorded columns that are
                // visible get sorted again.
                control.SortColumns.Clear ();
            }

            if (sortedColumns != null)
            {
                foreach (string key in sortedColumns.Keys)
                {
                    // Hidden columns keep their entry in the record but are not sorted until they
                    // are visible again.
                    if (control.VisibleColumns.Contains (originalColumns [key]))
                    {
                        control.SortColumns.Add (new GridDataSortColumn () { ColumnName = key, SortDirection = sortedColumns [key] });
                    }
                }
            }
        }

        private static void SetVisibilityBinding (GridDataVisibleColumn column, DataRowView row, string visibilityPath)
        {
            // The source is the DataRowView for this column's row, and the binding is two-way, so
            // hiding or showing the column writes back through the converter into the table.
            Binding hiddenColumnsBinding = new Binding (visibilityPath);
            hiddenColumnsBinding.Source = row;
            hiddenColumnsBinding.Mode = BindingMode.TwoWay;
            hiddenColumnsBinding.Converter = new Gui.Common.View.BooleanNotValueConverter ();
            BindingOperations.SetBinding (column, GridDataVisibleColumn.IsHiddenProperty, hiddenColumnsBinding);
        }

        private static void SetWidthBinding (GridDataVisibleColumn column, DataRowView row, string widthPath)
        {
            // Two-way through the converter, so a width changed in the grid is written back into
            // the table row.
            Binding hiddenColumnsBinding = new Binding (widthPath);
            hiddenColumnsBinding.Source = row;
            hiddenColumnsBinding.Mode = BindingMode.TwoWay;
            hiddenColumnsBinding.Converter = new DoubleToGridLengthConverter ();
            BindingOperations.SetBinding (column, GridDataVisibleColumn.WidthProperty, hiddenColumnsBinding);
        }

        #endregion Column visibility and width binding support

        #region Primary function: customize cell content

        /// <summary>
        /// Create columns for data cell
        /// </summary>
        /// <param name="column"></param>
        /// <param name="columnType"></param>
        /// <returns></returns>
        private static GridDataColumnStyle CreateComplicatedColumnStyleForDataCell (GridDataVisibleColumn column,
            ColumnTypeEnum columnType)
        {
            GridDataColumnStyle style = new GridDataColumnStyle ();
            // The data-bound template cell type makes the grid use the item and edit templates set
            // below.
            style.CellType = m_data_bound_template;

            // Display template: a two-column Grid with the value in a star-sized column and the
            // units in an auto-sized column that fits its text.
            FrameworkElementFactory templateElement =
                new FrameworkElementFactory (typeof (Grid));
            FrameworkElementFactory columnDefinition1 =
                new FrameworkElementFactory (typeof (ColumnDefinition));
            FrameworkElementFactory columnDefinition2 =
                new FrameworkElementFactory (typeof (ColumnDefinition));

            columnDefinition1.SetValue (ColumnDefinition.WidthProperty,
                new GridLength (1, GridUnitType.Star));
            columnDefinition2.SetValue (ColumnDefinition.WidthProperty,
                new GridLength (1, GridUnitType.Auto));
            templateElement.AppendChild (columnDefinition1);
            templateElement.AppendChild (columnDefinition2);

            // The value and the units are separate text blocks placed by Grid.Column 0 and 1.
            FrameworkElementFactory textBlockValue = SetBindingForTextBlock (TextBlockUsage.BindWithValue, columnType);
            FrameworkElementFactory textBlocksUnits = SetBindingForTextBlock (TextBlockUsage.BindWithUnits, columnType);
            textBlockValue.SetValue (Grid.ColumnProperty, 0);
            textBlocksUnits.SetValue (Grid.ColumnProperty, 1);
            templateElement.AppendChild (textBlockValue);
            templateElement.AppendChild (textBlocksUnits);

            DataTemplate template = new DataTemplate ();
            template.VisualTree = templateElement;
            style.CellItemTemplate = template;

            // Edit template: a DockPanel with the units combo docked right and the text box
            // filling the rest. LastChildFill works because the text box is appended after the
            // combo.
            DataTemplate cellEditTemplate = new DataTemplate ();
            FrameworkElementFactory editableTextBox = SetBindingForTextBox (column, columnType);
            FrameworkElementFactory unitsComboBox = SetBindingForComboBox (column);
            FrameworkElementFactory editDockPanel =
                new FrameworkElementFactory (typeof (DockPanel));
            editDockPanel.AppendChild (unitsComboBox);
            editDockPanel.AppendChild (editableTextBox);
            editDockPanel.SetValue (DockPanel.LastChildFillProperty, true);

            // SetPropertyForCellEditTemplate
            unitsComboBox.SetValue (DockPanel.DockProperty, Dock.Right);

            cellEditTemplate.VisualTree = editDockPanel;
            style.CellEditTemplate = cellEditTemplate;

            return style;
        }

        /// <summary>
        /// Create a simple column for data cell
        /// </summary>
        /// <param name="column"></param>
        /// <param name="columnType"></param>
        /// <returns></returns>
        private static GridDataColumnStyle CreateSimpleColumnStyleForDataCell (GridDataVisibleColumn column,
            ColumnTypeEnum columnType)
        {
            GridDataColumnStyle style = new GridDataColumnStyle ();
            // The same data-bound template cell type as the value-and-units columns.
            style.CellType = m_data_bound_template;

            FrameworkElementFactory textBlockValue = SetBindingForTextBlock (TextBlockUsage.BindWithValue, columnType);
            DataTemplate itemTemplate = new DataTemplate ();
            itemTemplate.VisualTree = textBlockValue;
            style.CellItemTemplate = itemTemplate;
            // Only the config table's comment column is right aligned.
            if (column.MappingName.Equals (LcTkUtility.ConfigTableCommentColumnName))
            {
                style.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            }

            // The editor is the same text box the value-and-units columns use, without the units
            // combo.
            FrameworkElementFactory editableTextBox = SetBindingForTextBox (column, columnType);
            DataTemplate cellEditTemplate = new DataTemplate ();
            cellEditTemplate.VisualTree = editableTextBox;
            style.CellEditTemplate = cellEditTemplate;

            return style;
        }

        /// <summary>
        /// Create a image column for data cell
        /// </summary>
        /// <returns></returns>
        private static GridDataColumnStyle CreateImageColumnStyleForDataCell ()
        {
            // The image column gets only a display template and no edit template.
            GridDataColumnStyle style = new GridDataColumnStyle ();
            style.CellType = m_data_bound_template;

            FrameworkElementFactory image = SetBindingForImage ();
            DataTemplate itemTemplate = new DataTemplate ();
            itemTemplate.VisualTree = image;
            style.CellItemTemplate = itemTemplate;

            return style;
        }

        /// <summary>
        /// Chooses which BaseCell member a display text block binds to.
        /// </summary>
        private enum TextBlockUsage
        {
            BindWithValue,
            BindWithUnits
        }

        /// <summary>
        /// Create Textblock
        /// </summary>
        /// <param name="usage">whether to bind with the value or with the units</param>
        /// <param name="columnType">column type</param>
        /// <returns>elementFactation</returns>
        private static FrameworkElementFactory SetBindingForTextBlock (TextBlockUsage usage,
            ColumnTypeEnum columnType)
        {
            // The path is CellBoundValue, a dot and a member name, so the value text reads
            // ValueOrErrorForViewing of the cell's BaseCell.
            string bindPath = String.Format ("{0}.{1}",
                m_cell_bound_value,
                PropertyUtils.GetName<BaseCell> (u => u.ValueOrErrorForViewing));

            if (usage == TextBlockUsage.BindWithUnits)
            {
                bindPath = String.Format ("{0}.{1}",
                    m_cell_bound_value,
                    PropertyUtils.GetName<BaseCell> (u => u.UnitsForViewing));
            }

            Binding binding = new Binding ();
            binding.Path = new PropertyPath (bindPath);
            // OneWay: display text never writes back to the cell.
            binding.Mode = BindingMode.OneWay;

            FrameworkElementFactory editableTextBox =
                new FrameworkElementFactory (typeof (TextBlock));
            editableTextBox.SetBinding (TextBlock.TextProperty, binding);

            // Fixed and non-numeric columns keep the TextBlock's default left alignment; every
            // other type is right aligned.
            switch (columnType)
            {
            case ColumnTypeEnum.FixedColumn:
            case ColumnTypeEnum.NonNumericInputColumn:
            {
                break;
            }

            default:
            {
                editableTextBox.SetValue (TextBlock.TextAlignmentProperty, TextAlignment.Right);
                break;
            }
            }

            editableTextBox.SetValue (TextBlock.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center);
            // Text too long for the column is cut with an ellipsis instead of wrapping.
            editableTextBox.SetValue (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
            // A locally set empty Style stops implicit TextBlock styles from applying inside
            // cells.
            editableTextBox.SetValue (FrameworkElement.StyleProperty, new System.Windows.Style ());

            return editableTextBox;
        }

        /// <summary>
        /// Create Image
        /// </summary>
        private static FrameworkElementFactory SetBindingForImage ()
        {
            // Binds the image source to the BaseCell's Image member.
            string bindPath = String.Format ("{0}.{1}", m_cell_bound_value, PropertyUtils.GetName<BaseCell> (u => u.Image));

            Binding binding = new Binding ();
            binding.Path = new PropertyPath (bindPath);
            binding.Mode = BindingMode.OneWay;

            FrameworkElementFactory tmpImage = new FrameworkElementFactory (typeof (Image));
            tmpImage.SetBinding (Image.SourceProperty, binding);

            tmpImage.SetValue (FrameworkElement.HorizontalAlignmentProperty,
                HorizontalAlignment.Center);
            tmpImage.SetValue (FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            // Stretch None shows the image at its own size, centered in the cell.
            tmpImage.SetValue (System.Windows.Controls.Image.StretchProperty,
                System.Windows.Media.Stretch.None);

            return tmpImage;
        }

        /// <summary>
        /// Create TextBox
        /// </summary>
        private static FrameworkElementFactory SetBindingForTextBox (GridDataVisibleColumn column,
            ColumnTypeEnum columnType)
        {
            FrameworkElementFactory editableTextBox =
                new FrameworkElementFactory (typeof (TextBox));
            Binding valBinding = new Binding ();
            string bindPath = String.Format ("{0}.{1}", m_cell_bound_value, PropertyUtils.GetName<BaseCell> (u => u.ValueOrFormulaForEditing));
            valBinding.Path = new PropertyPath (bindPath);
            valBinding.Mode = BindingMode.TwoWay;
            // Explicit means the text reaches the cell only when UpdateSource is called on the
            // binding, not on each keystroke or on loss of focus.
            valBinding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.Explicit;
            // Only numeric input columns convert the text with
            // StringWithEqualPrefixToBoolConverter.
            if (columnType == ColumnTypeEnum.NumericInputColumn)
            {
                valBinding.Converter = new StringWithEqualPrefixToBoolConverter ();
            }

            editableTextBox.SetBinding (TextBox.TextProperty, valBinding);

            Binding enabledBinding = new Binding ();
            bindPath = String.Format ("{0}.{1}", m_cell_bound_value, PropertyUtils.GetName<BaseCell> (u => u.ValueOrFormula_Editable));
            enabledBinding.Path = new PropertyPath (bindPath);
            // The box is enabled only while the cell's ValueOrFormula_Editable is true.
            editableTextBox.SetBinding (TextBox.IsEnabledProperty, enabledBinding);

            return editableTextBox;
        }

        /// <summary>
        /// Create combobox
        /// </summary>
        private static FrameworkElementFactory SetBindingForComboBox (GridDataVisibleColumn column)
        {
            FrameworkElementFactory unitsComboBox =
                new FrameworkElementFactory (typeof (ComboBox));
            // Not editable and read-only, so units can only be picked from UnitsList.
            unitsComboBox.SetValue (ComboBox.IsEditableProperty, false);
            unitsComboBox.SetValue (ComboBox.IsReadOnlyProperty, true);

            Binding enabledBinding = new Binding ();
            string bindPath = String.Format ("{0}.{1}", m_cell_bound_value, PropertyUtils.GetName<BaseCell> (u => u.Units_Editable));
            enabledBinding.Path = new PropertyPath (bindPath);
            // Enabled only while the cell's Units_Editable is true.
            unitsComboBox.SetBinding (ComboBox.IsEnabledProperty, enabledBinding);

            Binding itemsSourceBinding = new Binding ();
            bindPath = String.Format ("{0}.{1}", m_cell_bound_value, PropertyUtils.GetName<BaseCell> (u => u.UnitsList));
            itemsSourceBinding.Path = new PropertyPath (bindPath);
            itemsSourceBinding.Mode = BindingMode.OneWay;
            unitsComboBox.SetBinding (ComboBox.ItemsSourceProperty, itemsSourceBinding);

            Binding selectedValueBinding = new Binding ();
            bindPath = String.Format ("{0}.{1}", m_cell_bound_value, PropertyUtils.GetName<BaseCell> (u => u.Units));
            selectedValueBinding.Path = new PropertyPath (bindPath);
            selectedValueBinding.Mode = BindingMode.TwoWay;
            // Like the value text, units are written back only on an explicit update, through
            // IntToStringConverter.
            selectedValueBinding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.Explicit;
            selectedValueBinding.Converter = new IntToStringConverter ();
            unitsComboBox.SetBinding (ComboBox.SelectedValueProperty, selectedValueBinding);
            unitsComboBox.SetValue (ComboBoxAttachedProperty.MoveUpDownProperty, true);
            // Items are shown through the shared abbreviation template.
            DataTemplate template = GetAbbrevUnitsItemTemplate ();
            unitsComboBox.SetValue (ComboBox.ItemTemplateProperty, template);
            return unitsComboBox;
        }

        public static DataTemplate GetAbbrevUnitsItemTemplate ()
        {
            // Built on the first call and cached in the static field, so every combo shares one
            // template.
            if (m_abbrev_units_item_template == null)
            {
                m_abbrev_units_item_template = new DataTemplate ();
                
                FrameworkElementFactory tbItem = new FrameworkElementFactory (typeof (TextBlock));
                // A binding with no path binds to the item itself, and the converter turns it into
                // the displayed text.
                Binding abbrevBinding = new Binding ();
                abbrevBinding.Converter = new FullUnitsToAbbrevUnitsConverter ();
                tbItem.SetBinding (TextBlock.TextProperty, abbrevBinding);
                m_abbrev_units_item_template.VisualTree = tbItem;
            }

            return m_abbrev_units_item_template;
        }

        #endregion // Primary function: customize cell content

        private static void OnCommitChangesOnCellMovingPropertyChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            if (control == null)
            {
                return;
            }

            if ((bool)args.NewValue)
            {
                // Removing before adding keeps a single subscription.
                control.CurrentCellMoving -= OnCurrentCellMoving;
                control.CurrentCellMoving += OnCurrentCellMoving;
            }
            else
            {
                control.CurrentCellMoving -= OnCurrentCellMoving;
            }
        }

        /// <summary>
        /// invoke the EndEdit() method if the current cell is in edit state when the current cell is moving toward
        /// another cell, then deactivate the current cell.
        /// </summary>
        /// <param name="sender">The control that send this event.</param>
        /// <param name="args">GridCurrentCellMovingEventArgs</param>
        private static void OnCurrentCellMoving (object sender, GridCurrentCellMovingEventArgs args)
        {
            GridDataControl control = sender as GridDataControl;
            if (control == null)
            {
                return;
            }

            // Uses the inner grid's current cell.
            GridCurrentCell currentCell = control.Model.Grid.CurrentCell;

            // Only a cell with an active edit is ended and then deactivated, so the move starts
            // from a cell that is not editing.
            if (currentCell != null && currentCell.HasCurrentCell && currentCell.IsEditing)
            {
                currentCell.EndEdit ();
                currentCell.Deactivate ();
            }
        }

        public static bool GetCommitChangesOnCellMoving (DependencyObject obj)
        {
            return (bool)obj.GetValue (CommitChangesOnCellMovingProperty);
        }

        public static void SetCommitChangesOnCellMoving (DependencyObject obj, bool value)
        {
            obj.SetValue (CommitChangesOnCellMovingProperty, value);
        }

        private static void OnFocusOnMeByClickPropertyChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;

            if ((bool)args.NewValue)
            {
                // FocusOnMeByClick and UnselectByEmptyClick attach the same handler; removing
                // before adding keeps it attached once even when both are true.
                control.PreviewMouseDown -= OnPreviewMouseDown;
                control.PreviewMouseDown += OnPreviewMouseDown;
            }
            else
            {
                control.PreviewMouseDown -= OnPreviewMouseDown;
            }
        }

        public static bool GetFocusOnMeByClick (DependencyObject obj)
        {
            return (bool)obj.GetValue (FocusOnMeByClickProperty);
        }

        public static void SetFocusOnMeByEmptyClick (DependencyObject obj, bool value)
        {
            obj.SetValue (FocusOnMeByClickProperty, value);
        }

        private static void OnUnselectByEmptyClickPropertyChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            System.Windows.UIElement control = (System.Windows.UIElement)sender;

            if ((bool)args.NewValue)
            {
                // Same shared handler as FocusOnMeByClick, so it stays attached only once.
                control.PreviewMouseDown -= OnPreviewMouseDown;
                control.PreviewMouseDown += OnPreviewMouseDown;
            }
            else
            {
                control.PreviewMouseDown -= OnPreviewMouseDown;
            }
        }

        public static bool GetUnselectByEmptyClick (DependencyObject obj)
        {
            return (bool)obj.GetValue (UnselectByEmptyClickProperty);
        }

        public static void SetUnselectByEmptyClick (DependencyObject obj, bool value)
        {
            obj.SetValue (UnselectByEmptyClickProperty, value);
        }

        /// <summary>
        /// Focus and selection behaviors about current grid control.
        /// </summary>
        /// <param name="sender">The grid control.</param>
        /// <param name="args">The system event argument.</param>
        private static void OnPreviewMouseDown (object sender, System.Windows.Input.MouseButtonEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;
            bool focusOnMeByClick = GridDataControlAttachedProperty.GetFocusOnMeByClick (control);
            if (focusOnMeByClick)
            {
                // Focus moves to the inner grid only when the control lacks focus and no edit is
                // running, so a press never takes focus from an open editor.
                if (!control.IsFocused || !control.IsKeyboardFocused)
                {
                    GridCurrentCell currentCell = control.Model.Grid.CurrentCell;
                    if (currentCell != null && !currentCell.IsEditing)
                    {
                        control.Model.Grid.Focus ();
                    }
                }
            }

            // If we clicked anything but a cell in the grid get out of here
            GridControlBase originalSourceElement = args.OriginalSource as GridControlBase;
            if (originalSourceElement == null)
            {
                return;
            }

            Point clientMousePoint = args.GetPosition (control);
            // The press goes on only if the element under the pointer is the grid surface itself
            // or a Border.
            IInputElement clickingSource = control.InputHitTest (clientMousePoint);

            GridControlBase clickedGridControlBase = clickingSource as GridControlBase; // might be null, if we are clicking border
            System.Windows.Controls.Border clickedCell = clickingSource as System.Windows.Controls.Border;
            if (clickedGridControlBase == null && clickedCell == null)
            {
                return;
            }

            RowColumnIndex index = (control.Model.Grid as GridControlBase)
                .PointToCellRowColumnIndexOutsideCells (clientMousePoint, false);

            // An empty index means the press was outside every cell.
            if (index.IsEmpty)
            {
                bool unselectByEmptyClick = GridDataControlAttachedProperty.GetUnselectByEmptyClick (control);
                if (unselectByEmptyClick)
                {
                    // With Ctrl or Shift held, the selection is left alone, and a right press is
                    // also marked handled.
                    if (System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.LeftCtrl) ||
                        System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.RightCtrl) ||
                        System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.LeftShift) ||
                        System.Windows.Input.Keyboard.IsKeyDown (System.Windows.Input.Key.RightShift))
                    {
                        if (args.ChangedButton == System.Windows.Input.MouseButton.Right)
                        {
                            args.Handled = true;
                        }

                        return;
                    }

                    // Any edit is ended before the current cell is deactivated.
                    if (control.Model.Grid.CurrentCell != null)
                    {
                        if (control.Model.Grid.CurrentCell.IsEditing)
                        {
                            control.Model.Grid.CurrentCell.EndEdit ();
                        }

                        control.Model.Grid.CurrentCell.Deactivate ();
                    }

                    // Clears the single selected item, the item list and the model's cell ranges.
                    // Handled stops the grid from processing the press any further.
                    control.SelectedItem = null;
                    control.SelectedItems.Clear ();
                    control.Model.Selections.Clear (true);
                    args.Handled = true;
                }
            }
        }

        /// <summary>
        /// Set the property so that the current cell editing state will be closed once the focus been lost.
        /// </summary>
        /// <param name="sender">The control that send this event.</param>
        /// <param name="args">DependencyPropertyChangedEventArgs</param>
        private static void OnEndCellEditByLostFocusPropertyChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            System.Windows.UIElement control = (System.Windows.UIElement)sender;

            if ((bool)args.NewValue)
            {
                control.LostKeyboardFocus -= OnKeyboardFocusChanged;
                control.LostKeyboardFocus += OnKeyboardFocusChanged;
            }
            else
            {
                control.LostKeyboardFocus -= OnKeyboardFocusChanged;
            }
        }

        public static bool GetEndCellEditByLostFocus (DependencyObject obj)
        {
            return (bool)obj.GetValue (EndCellEditByLostFocusProperty);
        }

        public static void SetEndCellEditByLostFocus (DependencyObject obj, bool value)
        {
            obj.SetValue (EndCellEditByLostFocusProperty, value);
        }

        /// <summary>
        /// Dispose the editing state while the focus been lost.
        /// </summary>
        /// <param name="sender">The control that send this event.</param>
        /// <param name="e">KeyboardFocusChangedEventArgs</param>
        private static void OnKeyboardFocusChanged (object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            GridDataControl control = (GridDataControl)sender;

            if (control != null)
            {
                GridCurrentCell currentCell = control.Model.Grid.CurrentCell;

                // NewFocus is the element that is receiving keyboard focus.
                System.Windows.FrameworkElement currentFocus = e.NewFocus as System.Windows.FrameworkElement;

                if (currentFocus != null && currentCell != null && currentCell.IsEditing)
                {
                    // Focus moving into a combo box item, such as one in the units drop-down,
                    // keeps the edit open.
                    if (currentFocus is System.Windows.Controls.ComboBoxItem)
                    {
                        return;
                    }

                    // Opening a context menu keeps the edit open too.
                    if (currentFocus is System.Windows.Controls.ContextMenu)
                    {
                        return;
                    }

                    // For any other element, the nearest enclosing grid is found; if focus stays
                    // inside this grid, the edit stays open.
                    if (!(currentFocus is GridDataControl))
                    {
                        currentFocus = currentFocus.FindParentElementOfType<GridDataControl> ();
                    }

                    if (currentFocus == control)
                    {
                        return;
                    }
                    
                    // Focus has left this grid, so the edit is ended and then the cell is
                    // deactivated.
                    currentCell.EndEdit ();
                    currentCell.Deactivate ();
                }
            }
        }

        public static Microsoft.Practices.Prism.Commands.DelegateCommand<object> GetContextMenuOpeningCommand (DependencyObject obj)
        {
            return (Microsoft.Practices.Prism.Commands.DelegateCommand<object>)obj.GetValue (ContextMenuOpeningCommandProperty);
        }

        public static void SetContextMenuOpeningCommand (DependencyObject obj, Microsoft.Practices.Prism.Commands.DelegateCommand<object> value)
        {
            obj.SetValue (ContextMenuOpeningCommandProperty, value);
        }
        
        private static void OnCheckMenuStatusWhenContextMenuOpening (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;

            // Attached on a change from null to non-null and detached on the reverse, so swapping
            // commands keeps one subscription while the handler reads the current command.
            if (args.NewValue != null && args.OldValue == null)
            {
                control.ContextMenuOpening += OnContextMenuOpening;
            }
            else if (args.NewValue == null && args.OldValue != null)
            {
                control.ContextMenuOpening -= OnContextMenuOpening;
            }
        }

        private static void OnContextMenuOpening (object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            GridDataControl control = (GridDataControl)sender;

            if (control == null)
            {
                return;
            }

            Microsoft.Practices.Prism.Commands.DelegateCommand<object> command = GetContextMenuOpeningCommand (control);

            // The command is checked with a null parameter and runs only if it can execute.
            if (command != null && command.CanExecute ( null))
            {
                command.Execute ( null);
            }
        }

        #region Selection

        public static SelectedCellsInfo GetSelectedCells (DependencyObject obj)
        {
            return (SelectedCellsInfo)obj.GetValue (SelectedCellsProperty);
        }

        public static void SetSelectedCells (DependencyObject obj, SelectedCellsInfo value)
        {
            obj.SetValue (SelectedCellsProperty, value);
        }

        private static void OnSelectedCellsChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;

            // Same pattern: attached on null to non-null, detached on the reverse.
            if (args.NewValue != null && args.OldValue == null)
            {
                control.Model.SelectionChanged += Model_SelectionChanged;
            }
            else if (args.NewValue == null && args.OldValue != null)
            {
                control.Model.SelectionChanged -= Model_SelectionChanged;
            }
        }

        public static bool GetAffectSelectedDataCells (DependencyObject obj)
        {
            return (bool)obj.GetValue (AffectSelectedDataCellsProperty);
        }

        public static void SetAffectSelectedDataCells (DependencyObject obj, bool value)
        {
            obj.SetValue (AffectSelectedDataCellsProperty, value);
        }

        private static void OnAffectSelectedDataCellsChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
        }

        public static bool GetRefreshSelectedDataCells (DependencyObject obj)
        {
            return (bool)obj.GetValue (RefreshSelectedDataCellsProperty);
        }

        public static void SetRefreshSelectedDataCells (DependencyObject obj, bool value)
        {
            obj.SetValue (RefreshSelectedDataCellsProperty, value);
        }

        private static void OnRefreshSelectedDataCellsChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;

            // Only the change to true does anything.
            if ((bool)args.NewValue)
            {
                RefreshSelectedDataCells (control);
                // The manager exists only after SelectedRows has been set, so the row refresh is
                // skipped until then.
                GridDataSelectionManager manager = GridDataControlAttachedProperty.GetGridDataSelectionManager (control);
                if (manager != null)
                {
                    manager.ForceRefreshSelectedRows (control);
                }
            }
        }

        private static void Model_SelectionChanged (object sender, Syncfusion.Windows.Controls.Grid.GridSelectionChangedEventArgs args)
        {
            GridDataTableModel model = (GridDataTableModel)sender;
            GridDataControl control = ((FrameworkElement)model.Grid).FindParentElementOfType<GridDataControl> ();
            if (control == null)
            {
                return;
            }

            // Every model selection change runs the refresh, which is itself gated by
            // AffectSelectedDataCells.
            RefreshSelectedDataCells (control);
        }

        /// <summary>
        /// Refresh Selected Data Cells
        /// </summary>
        /// <param name="control"></param>
        private static void RefreshSelectedDataCells (GridDataControl control)
        {
            // AffectSelectedDataCells gates every refresh; false leaves SelectedCells unchanged.
            bool affectSelectedDataCells = GridDataControlAttachedProperty.GetAffectSelectedDataCells (control);
            if (!affectSelectedDataCells)
            {
                return;
            }

            SelectedCellsInfo selectedCellsInfo = GridDataSelectionManager.GetSelectedCellsInfo (control);

            // Setting the property pushes the new info to anything bound to SelectedCells.
            GridDataControlAttachedProperty.SetSelectedCells (control, selectedCellsInfo);
        }

        /// <summary>
        /// Get Single Cell's Position
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="control"></param>
        /// <returns></returns>
        private static CellPos GetSingleCellPosition (int rowIndex, int columnIndex, GridDataControl control)
        {
            // Rows at or beyond RowCount have no record. Null is returned then and for any cell
            // that lacks an identity, a record, a row or a column.
            if (rowIndex >= control.Model.RowCount)
            {
                return null;
            }

            GridDataTableStyleInfoIdentity cellIdentity = control.Model [rowIndex, columnIndex].CellIdentity as GridDataTableStyleInfoIdentity;
            if (cellIdentity == null)
            {
                return null;
            }

            DataRowView drv = cellIdentity.Record as DataRowView;
            if (drv == null)
            {
                return null;
            }

            DataRow dataRow = drv.Row;
            if (dataRow == null)
            {
                return null;
            }

            if (cellIdentity.Column == null)
            {
                return null;
            }

            CellPos cellPos = new CellPos ();

            cellPos.VisibleColumnIndex = columnIndex;
            cellPos.VisibleRowIndex = rowIndex;
            // TableRowIndex is the row's position in its DataTable, which can differ from the grid
            // row when the grid is sorted.
            cellPos.TableRowIndex = (int)dataRow.Table.Rows.IndexOf (dataRow);
            // Walks the table's columns; the first column whose name matches the mapping name
            // exactly, in a case-sensitive compare, gives TableColumnIndex. Example: MappingName
            // "Qty" with table columns [Name, Qty] gives 1.
            for (int tmpRow = 0; tmpRow < dataRow.Table.Columns.Count; tmpRow++)
            {
                if (string.Compare (cellIdentity.Column.MappingName, dataRow.Table.Columns [tmpRow].ColumnName) == 0)
                {
                    cellPos.TableColumnIndex = tmpRow;
                    break;
                }
            }

            return cellPos;
        }

        /// <summary>
        /// Get grid cell selected rows info
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Autodesk.Pelvotor.Gui.Common.GridTreeSelectionCollection GetSelectedRows (DependencyObject obj)
        {
            return (Autodesk.Pelvotor.Gui.Common.GridTreeSelectionCollection)obj.GetValue (SelectedRowsProperty);
        }

        /// <summary>
        /// Set grid cell selected rows info
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetSelectedRows (DependencyObject obj, Autodesk.Pelvotor.Gui.Common.GridTreeSelectionCollection value)
        {
            obj.SetValue (SelectedRowsProperty, value);
        }

        /// <summary>
        /// On Selected rows changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void OnSelectedRowsChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = (GridDataControl)sender;

            // The manager is created on the first set and reused after that.
            GridDataSelectionManager manager = InitializeGridDataSelectionManager (control);
            manager.InitializeListeningCollection (args.NewValue as Autodesk.Pelvotor.Gui.Common.GridTreeSelectionCollection);
        }

        public static void SetGridDataSelectionManager (GridDataControl element, GridDataSelectionManager value)
        {
            element.SetValue (GridDataSelectionManagerProperty, value);
        }

        public static GridDataSelectionManager GetGridDataSelectionManager (GridDataControl element)
        {
            return (GridDataSelectionManager)element.GetValue (GridDataSelectionManagerProperty);
        }

        private static GridDataSelectionManager InitializeGridDataSelectionManager (GridDataControl control)
        {
            // Returns the stored manager, or creates and stores one the first time.
            GridDataSelectionManager manager = GetGridDataSelectionManager (control);
            if (manager == null)
            {
                manager = new GridDataSelectionManager (control);
                SetGridDataSelectionManager (control, manager);
            }

            return manager;
        }

        #endregion // Selection

        public static CellValidationDelegate GetCellValidation (DependencyObject obj)
        {
            return (CellValidationDelegate)obj.GetValue (CellValidationProperty);
        }

        public static void SetCellValidation (DependencyObject obj, CellValidationDelegate value)
        {
            obj.SetValue (CellValidationProperty, value);
        }

        private static void OnCellValidationChanged (object sender, DependencyPropertyChangedEventArgs args)
        {
            GridDataControl control = sender as GridDataControl;

            // Null detaches both handlers, and any other value attaches them.
            if (args.NewValue == null)
            {
                control.CurrentCellChanging -= control_CurrentCellChanging;
                control.CurrentCellEditingComplete -= control_CurrentCellEditingComplete;
            }
            else
            {
                control.CurrentCellChanging += control_CurrentCellChanging;
                control.CurrentCellEditingComplete += control_CurrentCellEditingComplete;
            }
        }

        private static void control_CurrentCellChanging (object sender, Syncfusion.Windows.ComponentModel.SyncfusionCancelRoutedEventArgs args)
        {
            GridDataControl control = sender as GridDataControl;

            if (control.Model.Grid.CurrentCell == null || control.Model.Grid.CurrentCell.Renderer == null)
            {
                return;
            }

            if (!control.Model.Grid.CurrentCell.HasCurrentCell)
            {
                return;
            }

            System.Windows.Controls.TextBox textBox = null;
            System.Windows.UIElement currentCell = control.Model.Grid.CurrentCell.Renderer.CurrentCellUIElement; // GridCell

            // The editor element may be a TextBox or a GridCell that contains one; text in any
            // other editor is not validated.
            if (currentCell is System.Windows.Controls.TextBox)
            {
                textBox = currentCell as System.Windows.Controls.TextBox;
            }
            else if (currentCell is GridCell)
            {
                textBox = (currentCell as GridCell).FindElementOfType<System.Windows.Controls.TextBox> ();
            }

            if (textBox != null)
            {
                // Tag carries the grid, so OnTextChanged, which only receives the text box, can
                // find the delegate.
                textBox.Tag = control;

                // Removing before adding keeps one handler on a text box that is used for more
                // than one cell.
                textBox.TextChanged -= new System.Windows.Controls.TextChangedEventHandler (OnTextChanged);
                textBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler (OnTextChanged);

                // Validated once right away, so the border reflects the text already in the box.
                ValidateData (textBox);
            }
        }

        private static void control_CurrentCellEditingComplete (object sender, Syncfusion.Windows.ComponentModel.SyncfusionRoutedEventArgs args)
        {
            GridDataControl control = sender as GridDataControl;

            if (control == null || control.Model.Grid.CurrentCell == null)
            {
                return;
            }

            if (!control.Model.Grid.CurrentCell.HasCurrentCell)
            {
                return;
            }

            // When the edit completes, the border goes back to the default and the tooltip is
            // cleared, whatever the last check said.
            control.Model.Options.CurrentCellBorder = m_default_cell_border;

            if (control.Model.Grid.CurrentCell.Renderer != null &&
                control.Model.Grid.CurrentCell.Renderer.CurrentCellUIElement != null)
            {
                System.Windows.FrameworkElement textBox = control.Model.Grid.CurrentCell.Renderer.CurrentCellUIElement as System.Windows.FrameworkElement;

                if (textBox != null)
                {
                    textBox.ToolTip = null;
                }
            }

            // Repaints the cell so the border change shows.
            control.Model.Grid.InvalidateCell (control.Model.Grid.CurrentCell.CellRowColumnIndex);
        }

        private static void OnTextChanged (object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            ValidateData (sender as System.Windows.Controls.TextBox);
        }

        private static void ValidateData (System.Windows.Controls.TextBox txtBox)
        {
            if (txtBox == null)
            {
                return;
            }

            GridDataControl control = txtBox.Tag as GridDataControl;
            if (control == null)
            {
                return;
            }

            CellValidationDelegate validationHandler = GetCellValidation (control);

            if (validationHandler == null || control.Model.Grid.CurrentCell == null || control.Model.Grid.CurrentCell.Renderer == null)
            {
                return;
            }

            if (!control.Model.Grid.CurrentCell.HasCurrentCell)
            {
                return;
            }

            string newValue_Out = string.Empty;
            string errorMessage = string.Empty;
            // The grid's current cell gives the row and column to look up in the model.
            RowColumnIndex currentCellIndex = control.Model.Grid.CurrentCell.CellRowColumnIndex;
            GridDataStyleInfo styleInfo = control.Model [currentCellIndex.RowIndex, currentCellIndex.ColumnIndex] as GridDataStyleInfo;
            GridDataTableStyleInfoIdentity cellId = styleInfo.CellIdentity;
            if (cellId != null)
            {
                DataRowView drView = cellId.Record as DataRowView;
                // The delegate gets the DataRow, the column's mapping name and the current text.
                // False means invalid and comes with an error message; newValue_Out is not read.
                if (!validationHandler (drView.Row, cellId.Column.MappingName, txtBox.Text, out newValue_Out, out errorMessage))
                {
                    txtBox.ToolTip = errorMessage;
                    // The red border is a model-wide option, shown on whichever cell is current.
                    control.Model.Options.CurrentCellBorder = System.Windows.Media.Brushes.Red;
                }
                else
                {
                    txtBox.ToolTip = null;
                    control.Model.Options.CurrentCellBorder = m_default_cell_border;
                }

                // The cell is repainted only once the edit has fully begun; while the edit is
                // still starting, no repaint is requested.
                if (!control.Model.Grid.CurrentCell.IsInBeginEdit && control.Model.Grid.CurrentCell.IsEditing)
                {
                    control.Model.Grid.InvalidateCell (control.Model.Grid.CurrentCell.CellRowColumnIndex);
                }
            }
        }

        #region Drag Drop
        private static void OnDropCommandChanged (DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            GridDataControl element = sender as GridDataControl;
            if (element == null)
            {
                // Any other element type throws, so this property is only valid on a
                // GridDataControl.
                throw new ArgumentException ("Element is not a GridDataControl");
            }
            if (e.NewValue == null)
            {
                element.Drop -= data_Control_Drop;
            }
            else
            {
                element.Drop += data_Control_Drop;
            }
        }

        private static void data_Control_Drop (object sender, System.Windows.DragEventArgs e)
        {
            GridDataControl control = sender as GridDataControl;
            System.Windows.Input.ICommand dropCommand = GridDataControlAttachedProperty.GetDropCommand (control);
            if (dropCommand != null)
            {
                // Null means a data row whose cell has no identity; the event is marked handled
                // and the command does not run.
                GridDataControlDragDropInfo? info = GetInfo (control, e.GetPosition (control), e.Data, e.Effects);
                if (!info.HasValue)
                {
                    e.Handled = true;
                    return;
                }
                // Marked handled only when the command runs, so a drop the command refuses
                // continues routing.
                if (Autodesk.Pelvotor.Gui.Common.View.CommandHelper.CanExecute (control, dropCommand, info, null))
                {
                    Autodesk.Pelvotor.Gui.Common.View.CommandHelper.Execute (control, dropCommand, info, null);
                    e.Handled = true;
                }
            }
        }

        public static System.Windows.Input.ICommand GetDropCommand (GridDataControl obj)
        {
            return (System.Windows.Input.ICommand)obj.GetValue (DropCommandProperty);
        }

        public static void SetDropCommand (GridDataControl obj, System.Windows.Input.ICommand value)
        {
            obj.SetValue (DropCommandProperty, value);
        }

        internal static GridDataControlDragDropInfo? GetInfo (GridDataControl dataControl, Point p, System.Windows.IDataObject dataObject, System.Windows.DragDropEffects effects)
        {
            if (dataControl == null || dataControl.Model == null || dataControl.Model.Grid == null)
            {
                return null;
            }
            // Turns the pointer position into a grid cell index before building the info.
            RowColumnIndex index = (dataControl.Model.Grid as GridControlBase).PointToCellRowColumnIndexOutsideCells (p, false);
            return GridDataControlAttachedProperty.GetInfo (dataControl, index, dataObject, effects);
        }

        private static GridDataControlDragDropInfo? GetInfo (GridDataControl data_control, RowColumnIndex index, System.Windows.IDataObject dataObject, System.Windows.DragDropEffects effects)
        {
            // On the header row or outside the cells, the info carries a null record with the raw
            // indices, so the command can still react.
            if (index.RowIndex == 0 || index.IsEmpty)
            {
                return new GridDataControlDragDropInfo (index.RowIndex, index.ColumnIndex, null, dataObject, effects);
            }
            else
            {
                // A data cell without an identity produces no info at all.
                GridDataTableStyleInfoIdentity identity = data_control.Model [index.RowIndex, index.ColumnIndex].CellIdentity as GridDataTableStyleInfoIdentity;
                if (identity == null)
                {
                    return null;
                }
                return new GridDataControlDragDropInfo (index.RowIndex, index.ColumnIndex, identity.Record, dataObject, effects);
            }
        }

        private static void OnDragOverCommandChanged (DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            GridDataControl element = sender as GridDataControl;
            if (element == null)
            {
                throw new ArgumentException ("Element is not a GridDataControl");
            }
            if (e.NewValue == null)
            {
                element.DragOver -= data_Control_DragOver;
            }
            else
            {
                element.DragOver += data_Control_DragOver;
            }
        }

        private static void data_Control_DragOver (object sender, System.Windows.DragEventArgs e)
        {
            GridDataControl control = sender as GridDataControl;
            System.Windows.Input.ICommand dropCommand = GridDataControlAttachedProperty.GetDragOverCommand (control);
            if (dropCommand != null)
            {
                GridDataControlDragDropInfo? info = GetInfo (control, e.GetPosition (control), e.Data, e.Effects);
                if (!info.HasValue)
                {
                    e.Handled = true;
                    return;
                }
                // Uses the same info as Drop, so the command can decide per cell.
                if (Autodesk.Pelvotor.Gui.Common.View.CommandHelper.CanExecute (control, dropCommand, info, null))
                {
                    Autodesk.Pelvotor.Gui.Common.View.CommandHelper.Execute (control, dropCommand, info, null);
                }
                else
                {
                    // A refused drag shows the no-drop effect.
                    e.Effects = System.Windows.DragDropEffects.None;
                }
                // Handled whenever a DragOver command is set, whether or not it ran.
                e.Handled = true;
            }
        }

        public static System.Windows.Input.ICommand GetDragOverCommand (GridDataControl obj)
        {
            return (System.Windows.Input.ICommand)obj.GetValue (DragOverCommandProperty);
        }

        public static void SetDragOverCommand (GridDataControl obj, System.Windows.Input.ICommand value)
        {
            obj.SetValue (DragOverCommandProperty, value);
        }
        #endregion Drag Drop

        #region HelperClasses
        /// <summary>
        /// In order to place the grid data control class management into the WizardInteractor class, we declare
        /// this GridDataManager class to help manage the bound collection so that every DataBinding and event
        /// would not produce null reference pointers in GridDataControl.
        /// At the same time, one would like use AttachedProperty to reach GridDataControl's behavior, which makes
        /// the communication process much more indirect. To ease that, this class serves as the comunication
        /// interface. The class and EventArg design follow the MVVM pattern and would assist designers to
        /// communicate using Event and CommandBinding.
        /// </summary>
        public class GridDataManager
        {
            private GridDataControl m_data_control;
            private GridDataHelper m_data_helper;
            
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="control">The grid data control</param>
            public GridDataManager (GridDataControl control)
            {
                // Keeps the grid it was created for; there is one manager for each grid.
                this.m_data_control = control;
            }

            /// <summary>
            /// Initialize the event listening bond with the GridDataHelper. We use event references to get and
            /// modify data, which is cleaner and more straight-forward.
            /// </summary>
            /// <param name="helper">This helper object forward all the operation and upload real modified data.</param>
            public void InitializeListeningCollection (GridDataControlAttachedProperty.GridDataHelper helper)
            {
                // Unhooks the previous helper first, so its raises no longer reach this grid.
                if (m_data_helper != null)
                {
                    m_data_helper.BeforeDelete -= new EventHandler<GridDataControlAttachedProperty.GridDataManagerEventArgs> (BeforeRowDelete);
                    m_data_helper.BeforeClearSession -= new EventHandler<GridDataControlAttachedProperty.GridDataManagerEventArgs> (BeforeClearSession);
                    m_data_helper.AfterObjectColumnChanged -= new EventHandler<GridDataControlAttachedProperty.GridDataManagerEventArgs> (AfterObjectColumnChanged);
                    m_data_helper.MoveToCell -= new EventHandler<GridDataControlAttachedProperty.GridDataManagerEventArgs> (MoveToCell);
                    m_data_helper.GetSelectionHintRow -= new EventHandler<GridDataControlAttachedProperty.GridDataManagerGetHintRowEventArgs> (GetSelectionHintRow);
                }

                // Null is allowed and simply leaves the manager without a helper.
                m_data_helper = helper;

                if (m_data_helper != null)
                {
                    m_data_helper.BeforeDelete += new EventHandler<GridDataControlAttachedProperty.GridDataManagerEventArgs> (BeforeRowDelete);
                    m_data_helper.BeforeClearSession += new EventHandler<GridDataControlAttachedProperty.GridDataManagerEventArgs> (BeforeClearSession);
                    m_data_helper.AfterObjectColumnChanged += new EventHandler<GridDataControlAttachedProperty.GridDataManagerEventArgs> (AfterObjectColumnChanged);
                    m_data_helper.MoveToCell += new EventHandler<GridDataControlAttachedProperty.GridDataManagerEventArgs> (MoveToCell);
                    m_data_helper.GetSelectionHintRow += new EventHandler<GridDataControlAttachedProperty.GridDataManagerGetHintRowEventArgs> (GetSelectionHintRow);
                }
            }

            /// <summary>
            /// Event handler while data row is going to be deleted. We need to leave current cell in order to
            /// garantee the datarecords correction.
            /// </summary>
            /// <param name="sender">The Modelview</param>
            /// <param name="e">GridDataManagerEventArgs</param>
            private void BeforeRowDelete (object sender, GridDataControlAttachedProperty.GridDataManagerEventArgs e)
            {
                if (m_data_control.Model.CurrencyManager.CurrentCell != null &&
                    m_data_control.Model.CurrencyManager.CurrentCell.HasCurrentCell)
                {
                    // The row under the current cell is compared by reference with the row about
                    // to be deleted.
                    DataRow currentCellRow = GridDataSelectionManager.GetDataRowFromCell (m_data_control, m_data_control.Model.CurrencyManager.CurrentCell.RowIndex, m_data_control.Model.CurrencyManager.CurrentCell.ColumnIndex);
                    if (currentCellRow == e.Row)
                    {
                        // The cell is deactivated only when it sits on that row.
                        m_data_control.Model.CurrencyManager.CurrentCell.Deactivate (true);
                    }
                }
            }

            /// <summary>
            /// Event handler while closing current session.
            /// </summary>
            /// <param name="sender">The Modelview</param>
            /// <param name="e">GridDataManagerEventArgs</param>
            private void BeforeClearSession (object sender, GridDataControlAttachedProperty.GridDataManagerEventArgs e)
            {
                if (m_data_control.Model.CurrencyManager.CurrentCell != null &&
                    m_data_control.Model.CurrencyManager.CurrentCell.HasCurrentCell)
                {
                    // Any current cell is deactivated before the session is cleared, whatever row
                    // it is on.
                    m_data_control.Model.CurrencyManager.CurrentCell.Deactivate (true);
                }
            }

            /// <summary>
            /// Event handler after any of the object column value in model got changed, as the information displayed around the
            /// datacontrol is complete and could be affected by any of the change in any cell, we need to update all the data in
            /// all the rows in the datacontrol.
            /// </summary>
            /// <param name="sender">The Modelview</param>
            /// <param name="e">GridDataManagerEventArgs</param>
            private void AfterObjectColumnChanged (object sender, GridDataControlAttachedProperty.GridDataManagerEventArgs e)
            {
                // Every cell is repainted, because a change in one object column can affect what
                // other rows show.
                m_data_control.Model.Grid.InvalidateCells ();
            }

            /// <summary>
            /// Event handler for move to a specific Row and Column pair, which is mostly called at inserting or creating process, where we need to
            /// locate and focus on the new row just added or configured.
            /// </summary>
            /// <param name="sender">The Modelview</param>
            /// <param name="e">GridDataManagerEventArgs</param>
            private void MoveToCell (object sender, GridDataControlAttachedProperty.GridDataManagerEventArgs e)
            {
                // With no current cell object, or a move already in progress, the request is
                // ignored.
                if (m_data_control.Model.CurrencyManager.CurrentCell == null ||
                    m_data_control.Model.CurrencyManager.CurrentCell.IsInMoveTo)
                {
                    return;
                }

                int rowIndex = -1;
                int columnIndex = -1;
                // The grid row comes from the DataRow. The column index is the position of the
                // first visible column whose MappingName equals e.Column.
                rowIndex = GridDataSelectionManager.GetRowIndexFromDataRow (m_data_control, e.Row);
                GridDataVisibleColumns visibleCols = m_data_control.VisibleColumns;
                for (int i = 0; i < visibleCols.Count; i++)
                {
                    if (visibleCols [i].MappingName.Equals (e.Column))
                    {
                        columnIndex = i;
                        break;
                    }
                }

                // If either index is not found, the request is dropped without moving.
                if (rowIndex >= 0 && columnIndex >= 0)
                {
                    m_data_control.Model.CurrencyManager.CurrentCell.MoveTo (rowIndex, columnIndex);
                }
            }

            /// <summary>
            /// Event handler for RequestUpdate, while user has been touching on top of current selection range.
            /// </summary>
            /// <param name="sender">The Modelview</param>
            /// <param name="e">GridDataManagerEventArgs</param>
            public void GetSelectionHintRow (object sender, GridDataControlAttachedProperty.GridDataManagerGetHintRowEventArgs e)
            {
                // Records covered by the selected ranges, each a DataRowView.
                List<object> targetRows = GridDataSelectionManager.GetRecordsFromSelectedRanges (m_data_control);

                List<int> indexes = new List<int> ();
                // minIndex ends as the smallest grid row index among the selected records.
                int minIndex = int.MaxValue;
                foreach (object datarow in targetRows)
                {
                    int rowIndex = GridDataSelectionManager.GetRowIndexFromDataRow (m_data_control, (datarow as DataRowView).Row);
                    indexes.Add (rowIndex);

                    if (rowIndex < minIndex)
                    {
                        minIndex = rowIndex;
                    }
                }

                // Looks for the first unselected row after the lowest selected row. Example:
                // selected {3,4,5} with RowCount 10 checks 4 and 5, stops at 6 and hints row 6;
                // selected {3,5} stops at 4.
                int nextIndex = minIndex + 1;
                for (; nextIndex < m_data_control.Model.RowCount && indexes.Contains (nextIndex); ++nextIndex)
                {
                }

                if (nextIndex < m_data_control.Model.RowCount)
                {
                    object record = GridDataSelectionManager.GetRecordFromRowIndex (nextIndex, 0, m_data_control);
                    e.SelectionHintRow = record;
                }
                else
                {
                    // Falls back to the row just above the lowest selection if it is 1 or more,
                    // since row 0 is the header. Example: {8,9} with RowCount 10 gives nextIndex
                    // 10, which is out of range, so row 7 is hinted; a selection from row 1 to the
                    // end hints null.
                    if (minIndex - 1 >= 1)
                    {
                        object record = GridDataSelectionManager.GetRecordFromRowIndex (minIndex - 1, 0, m_data_control);
                        e.SelectionHintRow = record;
                    }
                    else
                    {
                        e.SelectionHintRow = null;
                    }
                }
            }
        }

        /// <summary>
        /// Define the event args
        /// </summary>
        public class GridDataManagerEventArgs : EventArgs
        {
            /// <summary>
            /// The row the request is about; null for session clears and object column changes.
            /// </summary>
            public System.Data.DataRow Row
            {
                get;
                set;
            }
            /// <summary>
            /// Mapping name of the target column, used only by MoveToCell.
            /// </summary>
            public string Column
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Define the event args.
        /// </summary>
        public class GridDataManagerGetHintRowEventArgs : EventArgs
        {
            /// <summary>
            /// Filled in by GetSelectionHintRow. The caller reads it after RaiseGetSelectionHintRow
            /// returns; with no handler attached it keeps whatever value the caller set.
            /// </summary>
            public object SelectionHintRow;
        }

        /// <summary>
        /// Expose another class called GridDataHelper, this class would help enlarging the scale of the behavior that we intended to add into
        /// the datacontrol. This specific class was invented mainly to make the construction of many collection-based behavior, well, everything
        /// is meant to be a collection in related to grid, which would first construct a bridging-object with collection and other objects would
        /// fit into this object and would only need to modify datacontrol based on what the current conditions are.
        /// </summary>
        public class GridDataHelper
        {
            /// <summary>
            /// Declare event before a row is going to be deleted in the view.
            /// </summary>
            public event EventHandler<GridDataControlAttachedProperty.GridDataManagerEventArgs> BeforeDelete;

            /// <summary>
            /// Expose function to outside.
            /// </summary>
            /// <param name="row">Row info to be deleted.</param>
            public void RaiseBeforeDelete (System.Data.DataRow row)
            {
                // With no manager subscribed, a raise does nothing.
                if (this.BeforeDelete != null)
                {
                    this.BeforeDelete (this, new GridDataControlAttachedProperty.GridDataManagerEventArgs () { Row = row });
                }
            }

            /// <summary>
            /// Declare event before we are going to close the currnet session in the view.
            /// </summary>
            public event EventHandler<GridDataControlAttachedProperty.GridDataManagerEventArgs> BeforeClearSession;

            /// <summary>
            /// Expose function to outside.
            /// </summary>
            public void RaiseBeforeClearSession ()
            {
                if (this.BeforeClearSession != null)
                {
                    // Session clears carry no row.
                    this.BeforeClearSession (this, new GridDataControlAttachedProperty.GridDataManagerEventArgs () { Row = null });
                }
            }

            /// <summary>
            /// Declare event after the object column value got changed in the model.
            /// </summary>
            public event EventHandler<GridDataControlAttachedProperty.GridDataManagerEventArgs> AfterObjectColumnChanged;

            /// <summary>
            /// Expose function to outside.
            /// </summary>
            public void RaiseAfterObjectColumnChanged ()
            {
                if (AfterObjectColumnChanged != null)
                {
                    AfterObjectColumnChanged (this, new GridDataControlAttachedProperty.GridDataManagerEventArgs () { Row = null });
                }
            }

            /// <summary>
            /// Declare event moving to a specific row/column combination.
            /// </summary>
            public event EventHandler<GridDataControlAttachedProperty.GridDataManagerEventArgs> MoveToCell;
            
            /// <summary>
            /// Expose function to outside.
            /// </summary>
            /// <param name="row">Target row</param>
            /// <param name="column">Target column</param>
            public void RaiseMoveToCell (System.Data.DataRow row, string column)
            {
                if (this.MoveToCell != null)
                {
                    // Carries both the row and the column name that MoveToCell resolves into grid
                    // indices.
                    this.MoveToCell (this, new GridDataControlAttachedProperty.GridDataManagerEventArgs () { Row = row, Column = column });
                }
            }

            /// <summary>
            /// Declare event need to get hint row for touched rows.
            /// </summary>
            public event EventHandler<GridDataControlAttachedProperty.GridDataManagerGetHintRowEventArgs> GetSelectionHintRow;
            
            /// <summary>
            /// Expose function.
            /// </summary>
            /// <param name="args">Needed to decide the selection row hint.</param>
            public void RaiseGetSelectionHintRow (GridDataControlAttachedProperty.GridDataManagerGetHintRowEventArgs args)
            {
                if (GetSelectionHintRow != null)
                {
                    // The handler fills the caller's args object in place, so the caller reads the
                    // result from that same object.
                    GetSelectionHintRow (this, args);
                }
            }
        }
        #endregion // HelperClasses
    }
}
