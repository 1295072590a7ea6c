using System;
using System.Data;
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
    /// Interaction logic for ResourceCatalogWindow.xaml
    /// </summary>
    public partial class ResourceCatalogWindow : UserControl
    {
        /// <summary>
        /// Gives the context menu this control's name scope, since a context menu sits outside the
        /// visual tree and ElementName bindings in it could not resolve otherwise.
        /// </summary>
        public ResourceCatalogWindow()
        {
            InitializeComponent();
            m_context_menu_tree.SetValue(NameScope.NameScopeProperty, NameScope.GetNameScope(this));
        }

        /// <summary>
        /// Grid options are set here because InternalGrid and its model are only usable once the
        /// model has loaded.
        /// </summary>
        private void m_resource_tree_control_ModelLoaded(object sender, EventArgs e)
        {
            //This is required to show editing decorations such as ones for the dropdown lists
            m_resource_tree_control.InternalGrid.Model.Options.ActivateCurrentCellBehavior =
                                                            GridCellActivateAction.DblClickOnCell
                                                            |GridCellActivateAction.SelectCellOnMouseUpAndActivateCurrentCellOnF2;
            m_resource_tree_control.InternalGrid.Model.Options.ExcelLikeCurrentCell = true;
            m_resource_tree_control.InternalGrid.Model.Options.ExcelLikeSelection = true;
            m_resource_tree_control.InternalGrid.ExpandGlyphType = GridTreeExpandGlyph.FlatExpandGlyph;
            m_resource_tree_control.InternalGrid.Model.ClipboardCanCut += new GridCutPasteEventHandler(Model_ClipboardCanCutCopyPaste);
            m_resource_tree_control.InternalGrid.Model.ClipboardCanCopy += new GridCutPasteEventHandler(Model_ClipboardCanCutCopyPaste);
            m_resource_tree_control.InternalGrid.Model.ClipboardCanPaste += new GridCutPasteEventHandler(Model_ClipboardCanCutCopyPaste);
            //Delete value should start the edit and replace the existing value with empty string
            //In order to allow that, this option was added to the GridControlBase.
            m_resource_tree_control.InternalGrid.InvalidateActionOnCellChange = InvalidateAction.ReinitializeCell;
        }

        /// <summary>
        /// Handles cut, copy and paste alike, so the tree grid offers no clipboard operations.
        /// </summary>
        private void Model_ClipboardCanCutCopyPaste(object sender, GridCutPasteEventArgs e)
        {
            //prevent cut, copy and paste within the tree grid
            e.Handled = true;
        }

        /// <summary>
        /// The Type column of each row picks the icon; rows that are not DataRowView keep the
        /// default image.
        /// </summary>
        private void m_resource_tree_control_RequestNodeImage(object sender, GridTreeRequestNodeImageEventArgs args)
        {
            DataRowView data_row_view = args.Item as DataRowView;
            if (data_row_view != null)
            {
                LcTkTableEnum item_type = (LcTkTableEnum)data_row_view["Type"];
                args.NodeImage = GetEntityImage(item_type);
            }
        }

        /// <summary>
        /// Only resources and resource groups get icons; any other type passes a null file name to
        /// the cache.
        /// </summary>
        private BitmapImage GetEntityImage(LcTkTableEnum entityType)
        {
            string image_file_path = null;
            switch (entityType)
            {
                case LcTkTableEnum.eRESOURCES:
                    image_file_path = "takeoff_resource.png";
                    break;
                case LcTkTableEnum.eRESOURCE_GROUPS:
                    image_file_path = "takeoff_resourcegroup.png";
                    break;
                default: ;
                    break;
            }
            return TakeoffImages.Cache.GetBitmapImage(image_file_path);
        }

        private void m_resource_tree_control_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Backspace is swallowed only when no cell is being edited, so text editing inside a
            // cell still works.
            if(e.Key == Key.Back && m_resource_tree_control.InternalGrid.CurrentCell != null 
                && m_resource_tree_control.InternalGrid.CurrentCell.IsEditing == false)
            {
                e.Handled = true; // In Pelvotor the Delete key brings back a rectangle -> This prevents the rectangle appearance.
            }

            // Return and Escape run the first matching, executable key binding of the tree control
            // before the grid can consume the key.
            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                foreach (KeyBinding keyBinding in (this.m_resource_tree_control as UIElement).InputBindings)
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
        private void m_resource_tree_control_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Leaving the resource catalog panel causes the control to lose its focus and when it happens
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
                // cell's own element.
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

        private void m_resource_tree_control_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {

        }
    }
}
