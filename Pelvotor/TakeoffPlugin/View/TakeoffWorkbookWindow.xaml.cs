/*
 * Code-behind for the takeoff workbook window. It binds the item tree to the view model's
 * GridTreeVMHelper and hosts the view model's setup dialog in the root grid. Once the tree's model
 * is loaded, it marks the clipboard queries handled and sets the expand glyph, and once the tree
 * is loaded it filters drags so that drops on the header row or outside the cells are refused.
 * Node images come from each row's Type and Status columns. Clicking a takeoff button relabels its
 * 'to selected' menu item, and the formula bar buttons commit or cancel the edit.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Syncfusion.Windows.Controls.Cells;
using Syncfusion.Windows.Controls.Grid;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    /// <summary>
    ///  Control for the Takeoff Workbook dialog.
    /// </summary>
    public partial class TakeoffWorkbookWindow
    {
        public TakeoffWorkbookWindow()
        {
            this.InitializeComponent();

            this.DataContextChanged += new System.Windows.DependencyPropertyChangedEventHandler(TakeoffWorkbookWindow_DataContextChanged);

            // Context menus are not part of the window's element tree, so giving them the window's
            // name scope lets name lookups from inside the menus find this window's named
            // elements.
            NameScope.SetNameScope(
                    this.m_workbook_Item_view_context_menu,
                    NameScope.GetNameScope(this));

            NameScope.SetNameScope(
                    this.m_workbook_Resource_view_context_menu,
                    NameScope.GetNameScope(this));

            // The path is relative to the DataContext, so the tree's attached helper follows
            // whichever view model is set, flowing one way from the view model to the control.
            Binding binding = new Binding("GridTreeVMHelper");
            binding.Mode = BindingMode.OneWay;
            m_item_tree_control.SetBinding(Autodesk.Pelvotor.TakeoffPlugin.View.GridTreeControlAttachedProperty.GridTreeVMHelperProperty, binding);
        }

        private void TakeoffWorkbookWindow_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // This is a hard cast: a new DataContext of any other type throws, and null, when the
            // context is cleared, skips the hosting.
            var oWorkbookVm = (TakeoffWorkbookWindowVM)e.NewValue;
            if (oWorkbookVm != null)
            {
                // The host may still sit in a Grid, for example when the data context is set
                // again. Removing it first means the Add below does not receive an element that a
                // Grid still holds.
                if (oWorkbookVm.SetupDialogHost.Parent is Grid oGrid)
                {
                    oGrid.Children.Remove(oWorkbookVm.SetupDialogHost);
                }

                m_root_grid.Children.Add(oWorkbookVm.SetupDialogHost);
            }
        }

        /// <summary>
        /// Runs when the tree raises Loaded; a sender that is not a GridTreeControl is ignored.
        /// </summary>
        private void tree_control_Loaded(object sender, EventArgs e)
        {
            GridTreeControl oGridTreeControl = sender as GridTreeControl;

            if (oGridTreeControl != null)
            {
                // Needed to allow drag operations on points which are not on the content area of the grid.
                oGridTreeControl.InternalGrid.ScrollOwner.AllowDrop = true;

                // Register for Preview DragOver event, so that we can get the target position.
                oGridTreeControl.InternalGrid.ScrollOwner.DragOver += new System.Windows.DragEventHandler(this.tree_control_ScrollOwner_DragOver);

            }
        }

        /// <summary>
        /// The clipboard events belong to InternalGrid.Model, so they can only be hooked once the
        /// model exists. All three queries go to one handler, which only marks them handled.
        /// </summary>
        private void tree_control_ModelLoaded(object sender, EventArgs e)
        {
            GridTreeControl oGridTreeControl = sender as GridTreeControl;

            if (oGridTreeControl != null)
            {
                oGridTreeControl.InternalGrid.ExpandGlyphType = GridTreeExpandGlyph.Glyph2;
                oGridTreeControl.InternalGrid.Model.ClipboardCanCut += new GridCutPasteEventHandler(Model_ClipboardCanCutCopyPaste);
                oGridTreeControl.InternalGrid.Model.ClipboardCanCopy += new GridCutPasteEventHandler(Model_ClipboardCanCutCopyPaste);
                oGridTreeControl.InternalGrid.Model.ClipboardCanPaste += new GridCutPasteEventHandler(Model_ClipboardCanCutCopyPaste);

                oGridTreeControl.InternalGrid.InvalidateActionOnCellChange = InvalidateAction.InvalidateValue;
            }
        }
        /// <summary>
        /// When the event's original source is the grid implementation, the drop point is mapped to
        /// a cell, and only row 0 is refused. Any other source is refused outright, and drags over
        /// other rows are left unhandled.
        /// </summary>
        private void tree_control_ScrollOwner_DragOver(object sender, System.Windows.DragEventArgs e)
        {
            if (this.m_item_tree_control != null)
            {
                if (e.OriginalSource is GridTreeControlImpl)
                {
                    // Get drop point.
            
                    Point dropPoint = e.GetPosition(this.m_item_tree_control);

                    // The point is measured relative to the item tree and can be mapped to a row
                    // and column even outside the cells. Row index 0 is the header row tested
                    // below.
                    RowColumnIndex targetPos = this.m_item_tree_control.InternalGrid.PointToCellRowColumnIndexOutsideCells(dropPoint, false);
                    if (targetPos.RowIndex == 0)
                    {
                        // Cells drags are not efficient if either the source or the target region includes the header rows.
                        // When user tries to drop something onto a header row, we cancel it.
                        e.Effects = System.Windows.DragDropEffects.None;
                        e.Handled = true;
                        return;
                    }
                }
                else
                {
                    // Not in GridControl. Only ScrollBar.
                    e.Effects = System.Windows.DragDropEffects.None;
                    e.Handled = true;
                }
            }
        }

        private void Model_ClipboardCanCutCopyPaste(object sender, GridCutPasteEventArgs e)
        {
            e.Handled = true;
        }


        /// <summary>
        /// Searches the nodes in InternalGrid.Nodes one by one, comparing each DataRowView by
        /// reference. It returns null when the grid does not exist yet or no node holds that row.
        /// It runs on every image request for an item group with a change flag.
        /// </summary>
        private GridTreeNode FindNodeByDataRow(GridTreeControl control, DataRowView row)
        {
            if (control.InternalGrid == null)
                return null;

            foreach (GridTreeNode node in control.InternalGrid.Nodes)
            {
                DataRowView dataRow = node.Item as DataRowView;
                if (dataRow == row)
                    return node;
            }
            return null;
        }

        /// <summary>
        /// Returns the image to display in the node display area next to the item label according to type and status.
        /// </summary>
        private void tree_control_RequestNodeImage(object sender, GridTreeRequestNodeImageEventArgs args)
        {
            // Items that are not a DataRowView get no image.
            DataRowView oRow = args.Item as DataRowView;

            if (oRow != null)
            {
                string sStatus = null;

                // The status SummaryType::ParentRefreshStatus takes only into account the model status.
                // Therefore we need to reuse "Status" to determine the (Selected item) status.
                if (sender != m_resource_tree_control &&
                    !(oRow["Status"] is DBNull))
                {
                    sStatus = oRow["Status"].ToString();
                }

                ModelRefreshStatus status = ModelRefreshStatus.ModelHasntChanged;
                if (!string.IsNullOrEmpty(sStatus))
                {
                    // The column holds the enum's integer value as text; int.Parse throws if that
                    // text is not an integer.
                    status = (ModelRefreshStatus)int.Parse(sStatus);
                }

                // Clear the flag that those status should not contribute to an info bubble.
                ModelRefreshStatus eClearedStatus = status & ~ModelRefreshStatus.OnlyModelChanged;

                // infoIcon is set only for an item group that still has a change flag after
                // clearing and whose node is found and collapsed, so an expanded group shows the
                // plain group icon.
                bool infoIcon = false;
                if (eClearedStatus != ModelRefreshStatus.ModelHasntChanged &&
                    (LcTkTableEnum)oRow["Type"] == LcTkTableEnum.eITEM_GROUPS)
                {
                    GridTreeControl tree_control = sender as GridTreeControl;
                    GridTreeNode node = FindNodeByDataRow(tree_control, oRow);
                    if (node != null && !node.Expanded)
                    {
                        infoIcon = true;
                    }
                }

                // The resource-view flag is true only for requests from the resource tree, and it
                // changes only the StepResource icon.
                args.NodeImage = GetEntityImage(
                    (LcTkTableEnum)oRow["Type"],
                    sender == m_resource_tree_control,
                    eClearedStatus,
                    infoIcon);
            }
        }

        /// <summary>
        /// Returns the icon for the given object type
        /// </summary>
        private BitmapImage GetEntityImage(LcTkTableEnum entityType, bool resourceView, ModelRefreshStatus status, bool infoIcon)
        {
            // Types not listed below leave image null, as does StepResource in the resource view
            // with a configuration type other than Extended or Item; that null is then passed to
            // the image cache.
            string image = null;

            switch (entityType)
            {
                case LcTkTableEnum.eITEM_GROUPS:
                    // A group needs both a non-zero status and infoIcon, that is a collapsed node,
                    // to show the notification icon.
                    if ((int)status != 0 && infoIcon)
                    {
                        image = "Quantification_NotificationGroup.png";
                    }
                    else
                    {
                        image = "takeoff_itemgroup.png";
                    }
                    break;

                case LcTkTableEnum.eOBJECTS:
                    // Unlike groups, items show the notification icon for any non-zero status,
                    // whether or not they are expanded.
                    if (status != 0)
                    {
                        image = "Quantification_NotificationItem.png";
                    }
                    else
                    {
                        image = "takeoff_item.png";
                    }
                    break;

                case LcTkTableEnum.LcTkTableStep:
                    image = "takeoff_step.png";
                    break;

                case LcTkTableEnum.StepResource:
                    if (resourceView)
                    {
                        // The main document's takeoff instance is looked up on every such request,
                        // so the icon follows the project's current configuration file type.
                        DocumentTakeoff instance = DocumentTakeoff.TakeoffInstance(Autodesk.Pelvotor.Api.Application.MainDocument);

                        if (instance.ProjectSetting.ConfigurationFileType == ConfigurationFileType.Extended)
                        {
                            image = "takeoff_itemstep.png";
                        }
                        else if (instance.ProjectSetting.ConfigurationFileType == ConfigurationFileType.Item)
                        {
                            image = "takeoff_item.png";
                        }
                    }
                    else
                    {
                        image = "takeoff_stepresource.png";
                    }
                    break;

                case LcTkTableEnum.eRESOURCE_GROUPS:
                    image = "takeoff_resourcegroup.png";
                    break;

                case LcTkTableEnum.eRESOURCES:
                    image = "takeoff_resource.png";
                    break;
            }

            return TakeoffImages.Cache.GetBitmapImage(image);
        }

        /// <summary>
        /// Relabels the 'takeoff to selected' menu item when the virtual takeoff button is clicked.
        /// The header is the localized 'takeoff to' text plus the selected item name, or a fixed
        /// localized string when no name is selected; with any other data context the header is
        /// unchanged.
        /// </summary>
        private void Button_VirtualTakeoff_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is TakeoffWorkbookWindowVM workbook_window_vm)
            {
                if (!string.IsNullOrEmpty(workbook_window_vm.SelectedItemName))
                {
                    m_virtual_takeoff_to_selected.Header = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("VirtualTakeoffCommand_TakeoffTo_DisplayName") +
                        " " + workbook_window_vm.SelectedItemName;
                }
                else
                {
                    m_virtual_takeoff_to_selected.Header = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("Takeoff_Plugin_TakeoffWorkbookWindow_10");
                }
            }
        }

        /// <summary>
        /// Does the same for the model takeoff menu item, using the model takeoff resource strings.
        /// </summary>
        private void Button_ModelTakeoff_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is TakeoffWorkbookWindowVM workbook_window_vm)
            {
                if (!string.IsNullOrEmpty(workbook_window_vm.SelectedItemName))
                {
                    m_model_takeoff_to_selected.Header = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffCommand_TakeoffTo_DisplayName") +
                        " " + workbook_window_vm.SelectedItemName;
                }
                else
                {
                    m_model_takeoff_to_selected.Header = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("Takeoff_Plugin_TakeoffWorkbookWindow_8");
                }
            }
        }

        /// <summary>
        /// After the commit, focus returns to the formula box with the caret after the last
        /// character, so typing continues at the end of the text.
        /// </summary>
        private void Button_CommitFormulaBar_Click(object sender, RoutedEventArgs e)
        {
            TextBoxAttachedProperty.TryCommitTextBox(m_formula_editor_textbox, false);
            m_formula_editor_textbox.Focus();
            m_formula_editor_textbox.CaretIndex = m_formula_editor_textbox.Text.Length;
        }

        /// <summary>
        /// Cancels the edit through the same helper, then restores focus and puts the caret at the
        /// end of the text left in the box.
        /// </summary>
        private void Button_CancelFormulaBar_Click(object sender, RoutedEventArgs e)
        {
            TextBoxAttachedProperty.TryCancelTextBox(m_formula_editor_textbox);
            m_formula_editor_textbox.Focus();
            m_formula_editor_textbox.CaretIndex = m_formula_editor_textbox.Text.Length;
        }
    }
}
