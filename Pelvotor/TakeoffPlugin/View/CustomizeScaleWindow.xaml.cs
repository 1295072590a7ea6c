/*
 * Code-behind for a view that holds a Syncfusion grid and its context menu. The constructor
 * registers GridSingleComboBoxRenderer for the GridSingleComboBoxTemplate cell type and turns on
 * Excel-like selection once the grid model loads. When keyboard focus leaves the grid, an
 * in-progress cell edit is ended and the cell deactivated, unless focus went to a context menu.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
  /// <summary>
  /// Interaction logic for CustomizeScaleWindow.xaml
  /// </summary>
  public partial class CustomizeScaleWindow : UserControl
  {
    public CustomizeScaleWindow()
    {
      InitializeComponent();

      // Removed before Add so the custom renderer replaces any model already registered under this
      // key.
      this.m_measurement_data_control.Model.CellModels.Remove("GridSingleComboBoxTemplate");

      this.m_measurement_data_control.Model.CellModels.Add("GridSingleComboBoxTemplate",
        new Syncfusion.Windows.Controls.Grid.GridCellModel<GridSingleComboBoxRenderer>());

      this.m_measurement_data_control.ModelLoaded += m_measurement_data_control_ModelLoaded;

      this.m_measurement_data_control.IsKeyboardFocusWithinChanged += m_measurement_data_control_IsKeyboardFocusWithinChanged;

      // A ContextMenu sits in its own element tree, so it is given this control's name scope for
      // name lookups to find elements of this view.
      System.Windows.NameScope.SetNameScope(
        this.m_context_menu_measure_table, System.Windows.NameScope.
        GetNameScope(this));
    }

    private void m_measurement_data_control_IsKeyboardFocusWithinChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
    {
      if (!(bool)e.NewValue)
      {
        Syncfusion.Windows.Controls.Grid.GridCurrentCell currentCell =
            this.m_measurement_data_control.Model.Grid.CurrentCell;
        if (currentCell != null && currentCell.IsEditing)
        {
          // While a context menu holds focus, the cell stays in edit.
          if (System.Windows.Input.Keyboard.FocusedElement is System.Windows.Controls.ContextMenu)
          {
            return;
          }
          currentCell.EndEdit();
          currentCell.Deactivate();
        }
      }
    }

    private void m_measurement_data_control_ModelLoaded(object sender, System.EventArgs e)
    {
      this.m_measurement_data_control.Model.Options.ExcelLikeSelection = true;
    }
  }
}
