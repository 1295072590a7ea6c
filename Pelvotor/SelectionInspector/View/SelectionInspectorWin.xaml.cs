/*
 * Code-behind for the selection inspector view: it forces a full rebuild when loaded, opens the IO
 * button's menu on left click, and moves keyboard focus to the selected grid row.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.SelectionInspector.VM;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Pelvotor.SelectionInspector.View
{
    /// <summary>
    /// Interaction logic for SelectionInspectorWin.xaml
    /// </summary>
    public partial class SelectionInspectorWin : UserControl
    {
        public SelectionInspectorWin()
        {
            InitializeComponent();
            Loaded += SelectionInspectorWin_Loaded;
        }

        private void SelectionInspectorWin_Loaded( object sender, RoutedEventArgs e )
        {
            // When DataContext is not the inspector view model, nothing is rebuilt.
            var vm = DataContext as SelectionInspectorVM;
            // Forced, so columns and rows are built even if no change was deferred while updating
            // was off.
            vm?.UpdateSelectionAndColumns(true);
        }

        private void NoRightClickContextMenu( object sender, MouseButtonEventArgs e )
        {
            Button senderButton = ( Button)sender;
            // Removing the menu here stops the menu that the left-click handler attaches from
            // opening on this mouse event.
            senderButton.ContextMenu = null;
        }

        private void IOButton_PreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            Button button = ( Button)sender;
            // The menu is taken from the button's resources, given at least the button's width and
            // opened directly below it.
            ContextMenu ctxMenu = (ContextMenu)button.Resources["IOButtonMenu"];
            button.ContextMenu = ctxMenu;
            button.ContextMenu.MinWidth = button.ActualWidth;
            button.ContextMenu.PlacementTarget = button;
            button.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            button.ContextMenu.IsOpen = true;
        }

        private void DataGrid_SelectionChanged(object sender, EventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            // The grid takes focus first and the selected row second, so keyboard input goes to
            // that row.
            dataGrid.Focus();
            if (dataGrid.SelectedIndex != -1)
            {
                DataGridRow row = GetRow(dataGrid, dataGrid.SelectedIndex);
                row?.Focus();
            }
        }

        private DataGridRow GetRow( DataGrid dataGrid, int index )
        {
            DataGridRow rowContainer = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
            if (rowContainer == null)
            {
                // With row virtualization the container may not exist yet; scrolling the item into
                // view creates it, though the second lookup can still return null.
                dataGrid.ScrollIntoView(dataGrid.Items[index]);
                rowContainer = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return rowContainer;
        }
    }
}
