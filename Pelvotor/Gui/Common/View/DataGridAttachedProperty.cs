/*
 * Attached properties that drive editing, committing and focus in a DataGrid around a key column.
 * A key column is one marked with IsKeyColumn. IsEditing and FocusKeyColumn act as one-shot
 * triggers: each finds the key cell through GetKeyCell, acts on it, and then resets itself to
 * false so that it can fire again. IsInstant hooks the grid's keyboard focus events so that a row
 * edit is committed as soon as focus leaves the editing cell. The shared lookup walks down from a
 * selected cell to its realised row and cell containers, scrolling them into view when
 * virtualization has not created them yet.
 */
namespace Autodesk.Pelvotor.Gui.Common.View
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using System.Windows.Input;
  using System.Windows.Media;

  public static class DataGridAttachedProperty
  {
    /// <summary>
    /// Set on a DataGridColumn; GetKeyCell reads it from each selected cell's column.
    /// </summary>
    public static readonly DependencyProperty IsKeyColumnProperty =
        DependencyProperty.RegisterAttached("IsKeyColumn", typeof(bool), typeof(DataGridAttachedProperty),
        new PropertyMetadata(false));

    public static readonly DependencyProperty IsEditingProperty =
        DependencyProperty.RegisterAttached("IsEditing", typeof(bool),
        typeof(DataGridAttachedProperty),
        new PropertyMetadata(OnIsEditingChanged));

    public static readonly DependencyProperty IsInstantProperty =
        DependencyProperty.RegisterAttached("IsInstant", typeof(bool),
        typeof(DataGridAttachedProperty),
        new PropertyMetadata(false, OnIsInstantChanged));

    public static readonly DependencyProperty FocusKeyColumnProperty =
        DependencyProperty.RegisterAttached("FocusKeyColumn",
        typeof(bool), typeof(DataGridAttachedProperty), new UIPropertyMetadata(FocusKeyColumnChanged));

    public static bool GetIsKeyColumn(DependencyObject obj)
    {
      return (bool)obj.GetValue(IsKeyColumnProperty);
    }

    public static void SetIsKeyColumn(DependencyObject obj, bool value)
    {
      obj.SetValue(IsKeyColumnProperty, value);
    }

    public static bool GetIsEditing(DependencyObject obj)
    {
      return (bool)obj.GetValue(IsEditingProperty);
    }

    public static void SetIsEditing(DependencyObject obj, bool value)
    {
      obj.SetValue(IsEditingProperty, value);
    }

    /// <summary>
    /// Only a change to true starts an edit. The false that BeginCellEdit or the edit-ending
    /// handler writes back re-arms the trigger.
    /// </summary>
    private static void OnIsEditingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
      if (!(bool)args.NewValue)
      {
        return;
      }

      var data_grid = (DataGrid)sender;
      // Until the grid loads, its row and cell containers do not exist, so the edit is deferred to
      // Loaded. That handler detaches itself after its one run.
      if (!data_grid.IsLoaded)
      {
        data_grid.Loaded += data_grid_Loaded;
        return;
      }

      BeginCellEdit(data_grid);
    }

    private static void data_grid_Loaded(object sender, RoutedEventArgs e)
    {
      var data_grid = sender as DataGrid;
      if (data_grid != null)
      {
        BeginCellEdit(data_grid);
        data_grid.Loaded -= data_grid_Loaded;
      }
    }

    private static void BeginCellEdit(DataGrid data_grid)
    {
      var current_cell = GetKeyCell(data_grid);
      if (current_cell == null)
      {
        // No key cell can be found, so the trigger is reset at once and nothing is edited.
        SetIsEditing(data_grid, false);
        return;
      }

      data_grid.Focus();
      current_cell.Focus();

      // This handler is attached for each edit started here and removes itself on the first
      // CellEditEnding, so each trigger produces exactly one reset.
      data_grid.CellEditEnding += OnDataGridCellEditingEnding;
      data_grid.BeginEdit();
    }

    private static void OnDataGridCellEditingEnding(
        object sender, DataGridCellEditEndingEventArgs args)
    {
      var data_grid = (DataGrid)sender;
      data_grid.CellEditEnding -= OnDataGridCellEditingEnding;
      SetIsEditing(data_grid, false);
      data_grid.Focus();
    }

    #region commite value immediately

    public static bool GetIsInstant(DependencyObject obj)
    {
      return (bool)obj.GetValue(IsInstantProperty);
    }

    /// <summary>
    /// The value arrives as text and goes through bool.Parse, which accepts "True" or "false" in
    /// any casing and throws FormatException on anything else.
    /// </summary>
    public static void SetIsInstant(DependencyObject obj, string value)
    {
      obj.SetValue(IsInstantProperty, bool.Parse(value));
    }

    private static void OnIsInstantChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
      var data_grid = (DataGrid)sender;

      // Handlers are added only on a false-to-true change and removed only on a true-to-false
      // change, which keeps exactly one subscription while the flag is on.
      if ((bool)args.NewValue == true && (bool)args.OldValue == false)
      {
        data_grid.PreviewGotKeyboardFocus += DataGrid_PreviewGotKeyboardFocus;
        data_grid.PreviewLostKeyboardFocus += DataGrid_PreviewLostKeyboardFocus;
      }
      else if ((bool)args.NewValue == false && (bool)args.OldValue == true)
      {
        data_grid.PreviewLostKeyboardFocus -= DataGrid_PreviewLostKeyboardFocus;
        data_grid.PreviewGotKeyboardFocus -= DataGrid_PreviewGotKeyboardFocus;
      }
    }

    /// <summary>
    /// A commit happens only when the old focus lies inside an editing cell. Within that case,
    /// focus moving to a ContextMenu opened on the old element does not commit, and focus staying
    /// in the same cell does not commit either. The one exception is focus moving from a
    /// ComboBoxItem to a ComboBox, which does commit. For example, clicking another row while
    /// typing commits the row, while right-clicking the text box does not.
    /// </summary>
    private static void DataGrid_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      var value_differenct = true;
      var odl_cell = GetParentObject<DataGridCell>(e.OldFocus as DependencyObject);
      if (odl_cell == null || !odl_cell.IsEditing)
      {
        value_differenct = false;
      }
      if (odl_cell != null && odl_cell.IsEditing)
      {
        if (e.NewFocus is ContextMenu)
        {
          if (((ContextMenu)e.NewFocus).PlacementTarget == e.OldFocus)
          {
            value_differenct = false;
          }
        }
        else if (odl_cell == GetParentObject<DataGridCell>(e.NewFocus as DependencyObject))
        {
          if (!(e.OldFocus is ComboBoxItem) || !(e.NewFocus is ComboBox))
          {
            value_differenct = false;
          }
        }
      }

      if (value_differenct == true)
      {
        // The selected index is saved before the row commit and written back after it, so the same
        // row index stays selected.
        var index = ((DataGrid)sender).SelectedIndex;
        ((DataGrid)sender).CommitEdit(DataGridEditingUnit.Row, true);
        ((DataGrid)sender).SelectedIndex = index;
      }
    }

    /// <summary>
    /// Walks up the visual tree and returns the first ancestor of type T, or the child itself if it
    /// is a T. From an ItemsPresenter it jumps to the presenter's templated parent. When the root
    /// is passed without a match, it returns null.
    /// </summary>
    private static T GetParentObject<T>(DependencyObject child) where T : DependencyObject
    {
      if (child == null)
      {
        return default(T);
      }
      else if (child is T)
      {
        return (T)child;
      }
      else if (child is ItemsPresenter)
      {
        return GetParentObject<T>(((ItemsPresenter)child).TemplatedParent);
      }

      return GetParentObject<T>(VisualTreeHelper.GetParent(child));
    }

    private static void DataGrid_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      var combo_box = e.NewFocus as ComboBox;
      var item = e.OldFocus as ComboBoxItem;
      // A ComboBox receiving focus opens its drop-down unless focus comes from one of its own
      // items. If the old focus is not a ComboBoxItem, the parent lookup yields null, so the
      // drop-down opens.
      if (combo_box != null && combo_box != GetParentObject<ComboBox>(item))
      {
        combo_box.IsDropDownOpen = true;
      }
    }

    #endregion

    #region focus the key column

    public static bool GetFocusKeyColumn(DependencyObject obj)
    {
      return (bool)obj.GetValue(FocusKeyColumnProperty);
    }

    public static void SetFocusKeyColumn(DependencyObject obj, bool value)
    {
      obj.SetValue(FocusKeyColumnProperty, value);
    }

    private static void FocusKeyColumnChanged(DependencyObject dObj,
        DependencyPropertyChangedEventArgs args)
    {
      var data_grid = dObj as DataGrid;
      var set_focus = (bool)args.NewValue;

      // Focuses the key cell and then writes false back, making the property a one-shot request.
      if (set_focus)
      {
        var cell = GetKeyCell(data_grid);

        Keyboard.Focus(cell);
        SetFocusKeyColumn(data_grid, false);
      }
    }

    /// <summary>
    /// Returns null for an empty grid or when no selected cell belongs to a key column. Otherwise
    /// it takes the first matching selected cell, makes that cell the grid's CurrentCell, and
    /// resolves its container.
    /// </summary>
    private static DataGridCell GetKeyCell(DataGrid data_grid)
    {
      if (data_grid.Items.Count <= 0)
      {
        return null;
      }

      DataGridColumn column = null;
      var row_index = -1;

      foreach (var selected_cell in data_grid.SelectedCells)
      {
        if (selected_cell.Column != null && GetIsKeyColumn(selected_cell.Column))
        {
          data_grid.CurrentCell = selected_cell;
          column = selected_cell.Column;
          row_index = data_grid.Items.IndexOf(selected_cell.Item);
          break;
        }
      }

      if (column == null)
      {
        return null;
      }

      var cell = GetCell(row_index, column, data_grid);
      return cell;
    }

    /// <summary>
    /// With virtualization, the row and cell containers may not exist yet. ScrollIntoView realises
    /// them, and then the container is requested again. The cell is located by the column's
    /// position in Columns.
    /// </summary>
    private static DataGridCell GetCell(int row, DataGridColumn column, DataGrid dataGrid)
    {
      var row_container = GetRow(row, dataGrid);
      if (row_container != null)
      {
        dataGrid.ScrollIntoView(row_container, column);
        var presenter = DependencyOperations.FindVisualChild<DataGridCellsPresenter>(row_container);
        var cell_container = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(dataGrid.Columns.IndexOf(column));
        if (cell_container == null)
        {
          dataGrid.ScrollIntoView(row_container, column);
          cell_container = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(dataGrid.Columns.IndexOf(column));
        }

        return cell_container;
      }
      return null;
    }

    private static DataGridRow GetRow(int index, DataGrid dataGrid)
    {
      var row_container = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
      if (row_container == null)
      {
        // The row is off-screen and unrealised, so it is scrolled into view before the container
        // is requested a second time.
        dataGrid.ScrollIntoView(dataGrid.Items[index]);
        row_container = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
      }

      return row_container;
    }

    #endregion
  }
}
