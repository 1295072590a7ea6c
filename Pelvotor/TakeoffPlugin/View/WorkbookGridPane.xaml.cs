using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Syncfusion.Windows.Controls.Grid;
using Autodesk.Pelvotor.TakeoffPlugin.VM;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    /// <summary>
    /// Interaction logic for WorkbookGridPane.xaml
    /// </summary>
    public partial class WorkbookGridPane : UserControl
    {
         /// <summary>
         /// Replaces the stock data-bound template and hyperlink cell models with extended ones,
         /// and routes the context menus through this control's name scope.
         /// </summary>
         public WorkbookGridPane()
        {
            InitializeComponent();
            m_workbook_grid_control.Model.DisableEditorsContextMenu = true;
            m_workbook_grid_control.Model.EnableContextMenu = true;
            m_workbook_grid_control.ContextMenuOptions = Syncfusion.Windows.Controls.Grid.ContextMenuOptions.SystemContextMenu;
            m_workbook_grid_control.Model.CellModels.Remove("GridDataBoundTemplate");
            // The stock model is removed first because adding a second model under the same key
            // fails.
            m_workbook_grid_control.Model.CellModels.Add("GridDataBoundTemplate", new GridCellDataBoundTemplateModelExt());
            m_workbook_grid_control.Model.CellModels.Remove("Hyperlink");
            m_workbook_grid_control.Model.CellModels.Add("Hyperlink", new Syncfusion.Windows.Controls.Grid.GridCellModel<GridCellHyperlinkCellRendererAdv>());

            m_workbook_grid_control.Model.Options.ExcelLikeSelection = true;
            m_workbook_grid_control.Model.Options.ExcelLikeFreezePane = true;
            // Menus defined as resources sit outside the visual tree, so they get this control's
            // name scope so that bindings and names inside them resolve.
            this.m_context_menu_data_cell.SetValue(NameScope.NameScopeProperty, NameScope.GetNameScope(this));
            this.m_column_chooser_menu.SetValue(NameScope.NameScopeProperty, NameScope.GetNameScope(this));
        }

        #region Event handlers
        /// <summary>
        /// Handles the ModelLoaded event of the m_workbook_grid_control control.
        /// Add event handling methods for copy/paste and cut commands in the Grid.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_workbook_grid_control_ModelLoaded(object sender, EventArgs e)
        {
            // Every clipboard query and action is routed to one handler that marks it handled, so
            // the grid never cuts, copies or pastes cell values by itself.
            m_workbook_grid_control.Model.ClipboardCanCut += Model_ClipboardCanCutCopyPaste;
            m_workbook_grid_control.Model.ClipboardCanCopy += Model_ClipboardCanCutCopyPaste;
            m_workbook_grid_control.Model.ClipboardCanPaste += Model_ClipboardCanCutCopyPaste;
            m_workbook_grid_control.Model.ClipboardCut += Model_ClipboardCanCutCopyPaste;
            m_workbook_grid_control.Model.ClipboardCopy += Model_ClipboardCanCutCopyPaste;
            m_workbook_grid_control.Model.ClipboardPaste += Model_ClipboardCanCutCopyPaste;
        }

        /// <summary>
        /// Handles ClipboardCanCut, ClipboardCanCopy, ClipboardCanPaste, ClipboardCut, ClipboardCopy and ClipboardPaste events.
        /// Sets Handled property of the GridCutPasteEventArgs to true to notify the Grid Control that the command was handled by the client. 
        /// That prevents the default processing to be executed on this command. 
        /// In other case Grid Control will handle the commands and will modify cell values.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Syncfusion.Windows.Controls.Grid.GridCutPasteEventArgs"/> instance containing the event data.</param>
        private void Model_ClipboardCanCutCopyPaste(object sender, GridCutPasteEventArgs e)
        {
            // Marking the event handled stops the grid's default clipboard processing, so cell
            // values can't be changed through the clipboard.
            e.Handled = true;
        }
        
        /// <summary>
        /// Handles the Loaded event of the m_workbook_grid_control control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_workbook_grid_control_Loaded(object sender, EventArgs e)
        {
            
            GridDataControl grid = sender as GridDataControl;
            if (grid != null)
            {
                // Drops are enabled on the scroll owner so that DragOver reaches the handler
                // below, which then decides which targets refuse the drop.
                grid.Model.Grid.ScrollOwner.AllowDrop = true;
                grid.Model.Grid.ScrollOwner.DragOver += m_workbook_grid_control_ScrollOwner_DragOver;
            }

        }

        /// <summary>
        /// Handles the ScrollOwner DragOver event of the m_workbook_grid_control control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.DragEventArgs"/> instance containing the event data.</param>
        private void m_workbook_grid_control_ScrollOwner_DragOver(object sender, DragEventArgs e)
        {
            // A drag over the grid body, a cell, text runs or a hyperlink cell keeps its default
            // handling.
            if (e.OriginalSource is GridDataControlBaseImpl)
            {
                return;
            }
            if (e.Source is GridCell)
            {
                return;
            }
            if (e.Source is Run)
            {
                return;
            }
            if (e.Source is ContentControl)
            {
                if ((e.Source as ContentControl).Content is Hyperlink)
                {
                    return;
                }
            }            
            // Any other target, such as empty space around the rows, refuses the drop.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        /// <summary>
        /// Handles the PreviewKeyDown event of the m_workbook_grid_control control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void m_workbook_grid_control_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Escape is routed to the grid's own key bindings, ahead of the grid's default
            // Escape handling.
            if (e.Key == Key.Escape)
            {
                foreach (var binding in this.m_workbook_grid_control.InputBindings)
                {
                    // Every input binding is assumed to be a KeyBinding; any other kind of binding
                    // makes this cast yield null.
                    KeyBinding key_binding = binding as KeyBinding;
                    if (key_binding.Key == e.Key)
                    {
                        if (key_binding.Command.CanExecute(key_binding.CommandParameter))
                        {
                            // Only the first matching binding that can execute is run, and the key
                            // is consumed only in that case.
                            e.Handled = true;
                            key_binding.Command.Execute(key_binding.CommandParameter);
                            break;
                        }
                    }
                }
            }
        }

        // Reset the datacontrol's column widths along with the hidden columns
        private void m_reset_columns_menu_Click(object sender, RoutedEventArgs e)
        {
            // Resets the details pane's column widths and hidden columns through the window view
            // model singleton.
            TakeoffWorkbookWindowVM.Instance.DetailsPane.ResetColumns.Execute(null);
        }
        #endregion
    }
}
