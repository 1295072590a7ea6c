using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Syncfusion.Windows.Controls.Grid;
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    /// <summary>
    ///  UserControl to display the variable table.
    /// </summary>
    public partial class VariableTable
    {
        public VariableTable()
        {
            this.InitializeComponent();

            NameScope.SetNameScope(
                    this.m_context_menu_variable_table,
                    NameScope.GetNameScope(this));

            // To allow the GridSingleComboBox to be in edit mode if the control is not in focus. (Types DUR07 ComboBox)
            m_variable_data_control.Model.CellModels.Remove("GridSingleComboBoxTemplate");
            // Remove before Add, as adding a key already present in CellModels throws.
            m_variable_data_control.Model.CellModels.Add("GridSingleComboBoxTemplate", new Syncfusion.Windows.Controls.Grid.GridCellModel<GridSingleComboBoxRenderer>());

            Binding binding = new Binding("GridDataHelper");
            binding.Mode = BindingMode.OneWay;
            m_variable_data_control.SetBinding(Autodesk.Pelvotor.TakeoffPlugin.View.GridDataControlAttachedProperty.GridDataHelperProperty, binding);
        }

        /// <summary>
        /// Event handler when the grid model is loaded.  This is where the
        /// clipboard handlers are added to the model.
        /// </summary>
        /// <param name="sender">The GridControlBase</param>
        /// <param name="e">System event args</param>
        private void m_variable_data_control_ModelLoaded(object sender, EventArgs e)
        {
            m_variable_data_control.Model.ClipboardCanCut += new GridCutPasteEventHandler(Model_ClipboardCanCutCopyPaste);
            m_variable_data_control.Model.ClipboardCanCopy += new GridCutPasteEventHandler(Model_ClipboardCanCutCopyPaste);
            m_variable_data_control.Model.ClipboardCanPaste += new GridCutPasteEventHandler(Model_ClipboardCanCutCopyPaste);

            // This is new, without it we are handling all other Clipboard operations manually here. -> EXCEL like SELECTION
            m_variable_data_control.Model.ClipboardCut += new GridCutPasteEventHandler(Model_ClipboardClipboardPaste);
            m_variable_data_control.Model.ClipboardCopy += new GridCutPasteEventHandler(Model_ClipboardClipboardPaste);
            m_variable_data_control.Model.ClipboardPaste += new GridCutPasteEventHandler(Model_ClipboardClipboardPaste);

            m_variable_data_control.Model.Options.ExcelLikeSelection = true;	// need this to be able to use ExcelLikeSelection.
        }

        /// <summary>
        /// Handling the cut, copy and paste events themselves blocks the grid's default clipboard
        /// actions.
        /// </summary>
        private void Model_ClipboardClipboardPaste(object sender, Syncfusion.Windows.Controls.Grid.GridCutPasteEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Handling the can-cut, can-copy and can-paste queries stops the grid from running its own
        /// checks.
        /// </summary>
        private void Model_ClipboardCanCutCopyPaste(object sender, Syncfusion.Windows.Controls.Grid.GridCutPasteEventArgs e)
        {
            e.Handled = true;
        }

        private void m_variable_data_control_IsKeyboardFocusWithinChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            bool gotFocus = (bool)e.NewValue;

            // need to ensure if the keyboard focus within the variable data control has been lost.
            // we need to commit the changes to the Grid Cell.
            if (!gotFocus)
            {
                // Only a loss of focus matters; gaining focus does nothing.
                var currentCell = this.m_variable_data_control.Model.Grid.CurrentCell;

                // If the current Grid Cell is still in edit mode
                if (currentCell != null && currentCell.IsEditing)
                {
                    // if the input has been change to the context menu of the variable data control.
                    // we do not want to commit the Grid Cell change.
                    if (Keyboard.FocusedElement is System.Windows.Controls.ContextMenu)
                        return;

                    // Commit the changes to the Grid Cell without having to move the keyboard focus.
                    currentCell.EndEdit();
                    // Deactivate after EndEdit so the cell leaves the editing state once the value
                    // is committed.
                    currentCell.Deactivate();
                }
            }
        }
    }
}
