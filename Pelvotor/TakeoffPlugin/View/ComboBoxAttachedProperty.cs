/*
 * Adds keyboard, list-extension and width behaviors to combo boxes and stack panels through
 * attached properties. MoveUpDown lets Up and Down step the selection one item at a time and marks
 * the key handled, and it also focuses an editable, writable combo box when it loads. MoreItems
 * reacts when the "..." entry is chosen: it calls a delegate to extend the list, and if the box
 * sits in a GridDataControl it cancels the current cell's editing and re-enters it around that
 * call. SyncWidth sizes a VirtualizingStackPanel to a grid column once it loads. Each property's
 * change callback only adds or removes event handlers, and the static handlers read the stored
 * values back from the element when the event fires.
 */
using Autodesk.Pelvotor.Api;
using Syncfusion.Linq;
using Syncfusion.Windows.Controls.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    /// <summary>
    /// Has no instance state; it is only the owner type under which the three attached properties
    /// are registered.
    /// </summary>
    public class ComboBoxAttachedProperty
    { 
        #region MoveUpDown
        //Navigate the item list with up/down keys
        public static readonly DependencyProperty MoveUpDownProperty =
                         DependencyProperty.RegisterAttached("MoveUpDown", typeof(Boolean), typeof(ComboBoxAttachedProperty), new PropertyMetadata(false, OnMoveUpDownPropertyChanged));
        
        /// <summary>
        /// Only ComboBox targets get handlers and any other element is ignored. Removing each
        /// handler before adding it keeps at most one subscription of each handler on a box.
        /// </summary>
        private static void OnMoveUpDownPropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox == null)
            {
                return;
            }
            if ((bool)args.NewValue == true)
            {
                comboBox.PreviewKeyDown -= OnPreviewKeyDown;
                comboBox.PreviewKeyDown += OnPreviewKeyDown;
                comboBox.Loaded -= OnComboBoxLoaded;
                comboBox.Loaded += OnComboBoxLoaded;
            }
            else
            {
                comboBox.PreviewKeyDown -= OnPreviewKeyDown;
                comboBox.Loaded -= OnComboBoxLoaded;
            }
        }

        /// <summary>
        /// Gives keyboard focus only to a box that is editable, not read-only and not already
        /// focused; other boxes are left as they are.
        /// </summary>
        private static void OnComboBoxLoaded(object sender, RoutedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if(comboBox == null)
            {
                return;
            }

            if(comboBox.IsFocused == false && comboBox.IsEditable == true && comboBox.IsReadOnly == false)
            {
                comboBox.Focus();
            }
        }

        /// <summary>
        /// Moves the selection by one item through the Items view's current position. IndexOf
        /// returns -1 when SelectedValue is not itself one of the items, and then neither branch
        /// acts.
        /// </summary>
        private static void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            if (e.Key == Key.Up)
            {
                int index = comboBox.Items.IndexOf(comboBox.SelectedValue);
                // Up acts only from index 1 upward. With three items and the selection at 2, the
                // current position goes to 2 and then back to 1, which becomes SelectedValue. At
                // index 0 the key is left unhandled.
                if(index > 0 && index < comboBox.Items.Count)
                {
                    // Moving the view's current pointer to the selected item first makes
                    // MoveCurrentToPrevious step from the selection rather than from wherever the
                    // pointer was left.
                    comboBox.Items.MoveCurrentToPosition(index);
                    comboBox.Items.MoveCurrentToPrevious();

                    //Change the SelectedValue and stop processing the event to resist form changing focus of other control.
                    comboBox.SelectedValue = comboBox.Items.CurrentItem;
                    e.Handled = true;
                }
            }
            else if(e.Key == Key.Down)
            {
                int index = comboBox.Items.IndexOf(comboBox.SelectedValue);
                // Down acts only up to Count - 2. With three items, index 1 moves to 2, and at
                // index 2 (the last item) the key is not handled.
                if (index >= 0 && index < comboBox.Items.Count - 1)
                {
                    comboBox.Items.MoveCurrentToPosition(index);
                    comboBox.Items.MoveCurrentToNext();

                    //Change the SelectedValue and stop processing the event to resist form changing focus of other control.
                    comboBox.SelectedValue = comboBox.Items.CurrentItem;
                    e.Handled = true;
                }
            }
        }
        
        /// <summary>
        /// GetValue returns the registered default of false when the property was never set on the
        /// element.
        /// </summary>
        public static bool GetMoveUpDown(DependencyObject obj)
        {
            return (bool)obj.GetValue(MoveUpDownProperty);
        }

        public static void SetMoveUpDown(DependencyObject obj, bool value)
        {
            obj.SetValue(MoveUpDownProperty, value);
        }
        #endregion
        #region MoreItems
        /// <summary>
        /// Holds the delegate that supplies more items. A non-null value subscribes the box to
        /// SelectionChanged and null removes the subscription.
        /// </summary>
        public static readonly DependencyProperty MoreItemsProperty =
                        DependencyProperty.RegisterAttached("MoreItems", typeof(MoreItemsDelegate), typeof(ComboBoxAttachedProperty), new PropertyMetadata(null, OnMoreItemsPropertyChanged));

        /// <summary>
        /// Is called with true when the "..." entry is picked. The collection it returns is not
        /// used by this class.
        /// </summary>
        public delegate ICollection<string> MoreItemsDelegate(bool add_more_items);

        /// <summary>
        /// Marker text compared with the combo box's Text. An entry that displays exactly this text
        /// triggers the delegate.
        /// </summary>
        public static string MoreItemsText
        {
            get { return "..."; }
        }

        private static void OnMoreItemsPropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox == null)
            {
                return;
            }
            if (args.NewValue != null)
            {
                comboBox.SelectionChanged -= OnSelectionChanged;
                comboBox.SelectionChanged += OnSelectionChanged;
            }
            else
            {
                comboBox.SelectionChanged -= OnSelectionChanged;
            }
        }

        /// <summary>
        /// Handles only the case where the box's text equals the marker; every other selection
        /// change passes through untouched.
        /// </summary>
        private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox == null)
            {
                return;
            }
            if (string.Equals(comboBox.Text, MoreItemsText) == true)
            {
                // Clearing the selection and closing the drop-down keeps the marker entry from
                // staying chosen while the list is extended.
                comboBox.SelectedIndex = -1;
                comboBox.IsDropDownOpen = false;
                // Is non-null here because this handler is attached only while the property holds
                // a delegate.
                MoreItemsDelegate moreItems = GetMoreItems(comboBox);
                int column_index = -1;
                int row_index = -1;
                // Without an enclosing GridDataControl, or without a current cell, row and column
                // stay -1 and only the delegate runs.
                GridDataControl data_control = comboBox.FindParentElementOfType<GridDataControl>();
                if(data_control != null)
                {
                    var cell = data_control.Model.CurrencyManager.CurrentCell;
                    if(cell != null && cell.HasCurrentCell == true)
                    {
                        column_index = cell.ColumnIndex;
                        row_index = cell.RowIndex;
                        //There is a bug when call AddMoreItems method. The current cell is first locked into edit mode then change the column of the cboType to cboUnit and the new cboUnit is not in edit mode.
                        //To avoid the problem, first exit the edit mode and then enter the edit mode again.
                        if (cell.IsEditing == true)
                        {
                            cell.CancelEdit();
                            cell.Refresh();
                        }
                    }
                }
                // The delegate runs between cancelling and restarting the cell edit, so any column
                // change it causes happens while the cell is not being edited.
                moreItems(true);
                if (data_control != null)
                {
                    // Re-reads the current cell after the delegate has run, then activates the row
                    // and column saved earlier and starts editing again.
                    var cell = data_control.Model.CurrencyManager.CurrentCell;
                    if (cell != null && cell.HasCurrentCell == true)
                    {
                        cell.Activate(row_index, column_index);
                        cell.BeginEdit();
                    }
                }
            }
        }

        public static MoreItemsDelegate GetMoreItems(DependencyObject obj)
        {
            return (MoreItemsDelegate)obj.GetValue(MoreItemsProperty);
        }

        public static void SetMoreItems(DependencyObject obj, MoreItemsDelegate value)
        {
            obj.SetValue(MoreItemsProperty, value);
        }
        #endregion
        #region SyncWidth
        /// <summary>
        /// Applies only to a VirtualizingStackPanel. The panel's Tag must hold the key of a visible
        /// grid column, because its ToString() is used to look up that column.
        /// </summary>
        public static readonly DependencyProperty SyncWidthProperty =
                        DependencyProperty.RegisterAttached("SyncWidth", typeof(Boolean), typeof(ComboBoxAttachedProperty), new PropertyMetadata(false, OnSyncWidthPropertyChanged));
        private static void OnSyncWidthPropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            VirtualizingStackPanel panel = sender as VirtualizingStackPanel;
            if (panel == null)
            {
                return;
            }
            if ((bool)args.NewValue == true)
            {
                panel.Loaded -= OnSyncWidthLoaded;
                panel.Loaded += OnSyncWidthLoaded;
            }
            else
            {
                panel.Loaded -= OnSyncWidthLoaded;
            }
        }

        /// <summary>
        /// Sets the width only when the Loaded event fires. If the system scroll bar width were 17
        /// and the column 120 wide, a visible vertical scroll bar gives 120 - 17 - 2 = 101; without
        /// a visible scroll bar the panel takes the full 120.
        /// </summary>
        private static void OnSyncWidthLoaded(object sender, RoutedEventArgs e)
        {
            var panel = sender as VirtualizingStackPanel;
            if (panel == null)
            {
                return;
            }
            var grid = panel.FindParentElementOfType<GridDataControl>();
            if (grid != null)
            {
                var column = grid.VisibleColumns[panel.Tag.ToString()];
                if (column != null)
                {
                    if (panel.ScrollOwner.ComputedVerticalScrollBarVisibility == Visibility.Visible)
                    {
                        var width = SystemParameters.VerticalScrollBarWidth;
                        panel.Width = column.ActualWidth - width - 2;
                    }
                    else
                    {
                        panel.Width = column.ActualWidth;
                    }
                }
            }
        }

        public static bool GetSyncWidth(DependencyObject obj)
        {
            return (bool)obj.GetValue(SyncWidthProperty);
        }

        public static void SetSyncWidth(DependencyObject obj, bool value)
        {
            obj.SetValue(SyncWidthProperty, value);
        }
        #endregion


    }
}
