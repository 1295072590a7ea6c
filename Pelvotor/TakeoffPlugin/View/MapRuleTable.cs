/*
 * Hosts the map rule grid. The constructor shares the control's name scope with its context menu,
 * swaps in a new combo box cell model and binds the grid's data helper to the data context's
 * MapRuleGridDataHelper. When the grid model loads, clipboard handlers are hooked up. When
 * keyboard focus leaves the grid, any open cell edit is committed unless focus moved to a context
 * menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.Windows.Controls.Grid;
using System.Windows.Data;
using System.Windows.Input;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    public partial class MapRuleTable : UserControl
    {
        public MapRuleTable()
        {
            InitializeComponent();
       
            // A context menu is not part of the control's visual tree, so without this shared name
            // scope, element names declared in this control could not be resolved from the menu.
            NameScope.SetNameScope(m_context_menu_map_rule_table, NameScope.GetNameScope(this));

            // Override the default binding in XAML for cell model set "GridSingleComboBoxTemplate" with a data context
            this.m_map_rule_data_control.Model.CellModels.Remove("GridSingleComboBoxTemplate");
            // Remove runs first so that the entry declared in XAML is replaced by a model built
            // here, rather than kept alongside it.
            this.m_map_rule_data_control.Model.CellModels.Add("GridSingleComboBoxTemplate", new GridCellModel<GridSingleComboBoxRenderer>());

            // Bind the attached property "GridDataHelperProperty" of the grid to the "MapRuleGridDataHelper" of the data context.
            Binding myBinding = new Binding("MapRuleGridDataHelper");
            myBinding.Mode = BindingMode.OneWay;
            // The binding is OneWay, so the grid only reads the helper from the data context and
            // never writes it back.
            BindingOperations.SetBinding(
                this.m_map_rule_data_control, 
                GridDataControlAttachedProperty.GridDataHelperProperty,
                myBinding);
        }

        private void m_map_rule_data_control_ModelLoaded(object sender, EventArgs e)
        {
            // Each of the six handlers below only sets Handled to true, both for the
            // can-cut/copy/paste queries and for the cut/copy/paste actions.
            this.m_map_rule_data_control.Model.ClipboardCanCut += Model_ClipboardCanCutCopyPaste;
            this.m_map_rule_data_control.Model.ClipboardCanCopy += Model_ClipboardCanCutCopyPaste;
            this.m_map_rule_data_control.Model.ClipboardCanPaste += Model_ClipboardCanCutCopyPaste;

            // Disable the Cut/Copy/Paste
            this.m_map_rule_data_control.Model.ClipboardCut += Model_ClipboardClipboardPaste;
            this.m_map_rule_data_control.Model.ClipboardCopy += Model_ClipboardClipboardPaste;
            this.m_map_rule_data_control.Model.ClipboardPaste += Model_ClipboardClipboardPaste;


            // Make the selection in the autocomplete cell similar to excel
            this.m_map_rule_data_control.Model.Options.ExcelLikeSelection = true;

        }

        private void Model_ClipboardClipboardPaste(object sender, GridCutPasteEventArgs e)
        {
            e.Handled = true;
        }

        private void Model_ClipboardCanCutCopyPaste(object sender, GridCutPasteEventArgs e)
        {
            e.Handled = true;
        }

        private void m_map_rule_data_control_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool hasFocus = (bool)e.NewValue;
            if (!hasFocus)
            {
                var current_cell = this.m_map_rule_data_control.Model.Grid.CurrentCell;
                if (current_cell != null && current_cell.IsEditing)
                {
                    var currentFocusElem = Keyboard.FocusedElement;
                    // If focus moved to a context menu, such as one opened from the cell, the cell
                    // stays in edit mode.
                    if (currentFocusElem is System.Windows.Controls.ContextMenu)
                    {
                        return;
                    }
                    // The edit is committed before the cell is deactivated, so the typed value is
                    // kept when focus moves elsewhere.
                    current_cell.EndEdit();
                    current_cell.Deactivate();
                }
            }
        }
    }
}
