using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Syncfusion.Windows.Controls.Grid;
using Syncfusion.Windows.Tools.Controls;


namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    using ContextMenu = System.Windows.Controls.ContextMenu;
    /// <summary>
    /// Interaction logic for ItemCatalogWindow.xaml
    /// </summary>
    public partial class ItemCatalogWindow : UserControl
    {
        /// <summary>
        /// The handler added to the static TakeoffEvents instance keeps this control reachable from
        /// that event until the control is unloaded; it is added again when the control is loaded.
        /// </summary>
        public ItemCatalogWindow()
        {
            this.InitializeComponent();
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(this.ItemCatalogWindow_DataContextChanged);
            TakeoffEvents.Instance.ItemCatalogShowModalDialogEvent += new EventHandler<ModalDialogEventArgs>(this.OnItemCatalogShowModalDialogEvent);
            this.Loaded += (s, args) =>
            {
                TakeoffEvents.Instance.ItemCatalogShowModalDialogEvent -= new EventHandler<ModalDialogEventArgs>(this.OnItemCatalogShowModalDialogEvent);
                TakeoffEvents.Instance.ItemCatalogShowModalDialogEvent += new EventHandler<ModalDialogEventArgs>(this.OnItemCatalogShowModalDialogEvent);
            };
            this.Unloaded += (s, args) =>
            {
                TakeoffEvents.Instance.ItemCatalogShowModalDialogEvent -= new EventHandler<ModalDialogEventArgs>(this.OnItemCatalogShowModalDialogEvent);
            };
        }

        /// <summary>
        /// Both dialog hosts belong to the view model, so when it is reused by a new view they must
        /// first leave the old view's grid, since a WPF element can have only one parent.
        /// </summary>
        private void ItemCatalogWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ItemCatalogVM vm = e.NewValue as ItemCatalogVM;
            if (vm != null)
            {
                // Make s sure to remove the host from any previous parent before adding it to the new one
                Grid root_parent = vm.ResourceListDialogHost.Parent as Grid;
                if (root_parent != null)
                    root_parent.Children.Remove(vm.ResourceListDialogHost);
                m_root_grid.Children.Add(vm.ResourceListDialogHost);
                root_parent = vm.UseNewMasterResourceDialogHost.Parent as Grid;
                if (root_parent != null)
                    root_parent.Children.Remove(vm.UseNewMasterResourceDialogHost);
                m_root_grid.Children.Add(vm.UseNewMasterResourceDialogHost);
            }
        }
        
        /// <summary>
        /// Grid options are set here because InternalGrid and its model are only usable once the
        /// model has loaded.
        /// </summary>
        private void m_item_tree_control_ModelLoaded(object sender, EventArgs e)
        {  
            //This is required to show editing decorations such as ones for the dropdown lists
            m_item_tree_control.InternalGrid.Model.Options.ActivateCurrentCellBehavior =
                                                            GridCellActivateAction.DblClickOnCell
                                                            |GridCellActivateAction.SelectCellOnMouseUpAndActivateCurrentCellOnF2;
            m_item_tree_control.InternalGrid.Model.Options.ExcelLikeCurrentCell = true;
            m_item_tree_control.InternalGrid.Model.Options.ExcelLikeSelection = true;
            m_item_tree_control.InternalGrid.ExpandGlyphType = GridTreeExpandGlyph.FlatExpandGlyph;
            // The same handler is attached to cut, copy and paste so all three clipboard
            // operations are blocked alike.
            m_item_tree_control.InternalGrid.Model.ClipboardCanCut += new GridCutPasteEventHandler(Model_ClipboardCanCutCopyPaste);
            m_item_tree_control.InternalGrid.Model.ClipboardCanCopy += new GridCutPasteEventHandler(Model_ClipboardCanCutCopyPaste);
            m_item_tree_control.InternalGrid.Model.ClipboardCanPaste += new GridCutPasteEventHandler(Model_ClipboardCanCutCopyPaste);
            //Delete value should start the edit and replace the existing value with empty string
            //In order to allow that, this option was added to the GridControlBase.
            m_item_tree_control.InternalGrid.InvalidateActionOnCellChange = InvalidateAction.ReinitializeCell;
        }

        private void Model_ClipboardCanCutCopyPaste(object sender, GridCutPasteEventArgs e)
        {
            //prevent cut and copy and paste within the tree grid
            e.Handled = true;
        }

        /// <summary>
        /// The Type column of each row picks the icon; rows that are not DataRowView keep the
        /// default image.
        /// </summary>
        private void m_item_tree_control_RequestNodeImage(object sender, GridTreeRequestNodeImageEventArgs args)
        {
            DataRowView data_row_view = args.Item as DataRowView;
            if (data_row_view != null)
            {
                LcTkTableEnum item_type = (LcTkTableEnum)data_row_view["Type"];
                args.NodeImage = GetEntityImage(item_type);
            }
        }

        /// <summary>
        /// Types outside the four listed cases pass a null file name to the image cache.
        /// </summary>
        private BitmapImage GetEntityImage(LcTkTableEnum entityType)
        {
            string image_filename_inside_assembly = null;
            switch (entityType)
            {
                case LcTkTableEnum.eITEM_GROUPS:
                    image_filename_inside_assembly = "takeoff_itemgroup.png";
                    break;
                case LcTkTableEnum.eITEMS:
                    image_filename_inside_assembly = "takeoff_item.png";
                    break;
                case LcTkTableEnum.LcTkTableStep:
                    image_filename_inside_assembly = "takeoff_step.png";
                    break;
                case LcTkTableEnum.StepResource:
                    image_filename_inside_assembly = "takeoff_stepresource.png";
                    break;
                default: ;
                    break;
            }
            return TakeoffImages.Cache.GetBitmapImage(image_filename_inside_assembly);
        }

        private void m_item_tree_control_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Backspace is swallowed only when no cell is being edited, so it still deletes text
            // inside an edited cell.
            if (e.Key == Key.Back && m_item_tree_control.InternalGrid.CurrentCell != null
                && !m_item_tree_control.InternalGrid.CurrentCell.IsEditing)
            {
                e.Handled = true; // In Pelvotor the Delete key brings back a rectangle -> This prevents the rectangle appearance.
            }

            // Return and Escape run the first matching, executable key binding of the tree control
            // here, before the grid can consume the key; if none can execute, the key passes on
            // unhandled.
            if(e.Key == Key.Return || e.Key == Key.Escape)
            {
                foreach (KeyBinding keyBinding in (this.m_item_tree_control as UIElement).InputBindings)
                {
                    if (keyBinding.Key == e.Key && keyBinding.Command.CanExecute(keyBinding.CommandParameter))
                    {
                        e.Handled = true;
                        keyBinding.Command.Execute(keyBinding.CommandParameter);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The IsInBeginEdit check skips focus changes that happen while an edit is still starting.
        /// </summary>
        private void m_item_tree_control_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Leaving the item catalog panel causes the control to lose its focus and when it happens
            // while the current cell is editing, the end edit should be called to properly save the value.
            GridTreeControl tree_control = (GridTreeControl)sender;
            GridTreeControlImpl grid_control = tree_control.InternalGrid;
            if (tree_control != null && grid_control.CurrentCell.IsEditing && grid_control.CurrentCell.IsInBeginEdit == false)
            {
                // Clicking on the text box to perform a 'paste' operation should not save.
                // When the context menu appears, the new focus is set to the 'paste' menu item so
                // the current cell shouldn't be saved until the operation is completed.
                ContextMenu menu = e.NewFocus as ContextMenu;
                // EndEdit is skipped only when focus moved to a context menu placed on the edited
                // cell's own element, for example its paste menu.
                if (menu == null || grid_control.CurrentCell.Renderer == null || menu.PlacementTarget != grid_control.CurrentCell.Renderer.CurrentCellUIElement)
                {
                    // In GridCurrentCell class, the end edit will lead to a model value changed event -> Required by new value updates mechanism for tree grid
                    // Notify the cell that it should not interfere when another popup window is opened beacause this opening steals
                    // the focus to the popup window (which causes this method to be called) and keep the popup that we are currently dealing with, if any, opened.
                    bool was_popup_opened = tree_control.ContextMenu.IsOpen;
                    // A cancel in progress must not be turned into a save.
                    if (!grid_control.CurrentCell.IsInCancelEdit)
                        grid_control.CurrentCell.EndEdit();
                    tree_control.ContextMenu.IsOpen = was_popup_opened;
                }
            }
        }

        private void m_item_tree_control_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// The host is parented to this view only while ShowDialog executes and is removed right
        /// after it returns.
        /// </summary>
        private void OnItemCatalogShowModalDialogEvent(object sender, ModalDialogEventArgs e)
        {
            if (e.DialogHost == null)
            {
                // A null host means the dialog is shown by the grid's cell renderer, so there is
                // nothing to attach.
                return; // means that the modal dialog was opened by Syncfusion's cell renderer
            }
            
            // Make s sure to remove the host from any previous parent before adding it to the new one
            Grid root_parent = e.DialogHost.Parent as Grid;
            if (root_parent != null)
                root_parent.Children.Remove(e.DialogHost);
            m_root_grid.Children.Add(e.DialogHost);
            e.DialogHost.ShowDialog.Execute(e.Parameter);
            m_root_grid.Children.Remove(e.DialogHost);
        }
    }
}
