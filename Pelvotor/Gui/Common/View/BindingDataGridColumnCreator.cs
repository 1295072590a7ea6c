using System.Windows.Controls;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Makes the grid column for one kind of column definition (see BindingDataGridColumnFactory).
    /// </summary>
    public delegate DataGridBoundColumn BindingDataGridColumnCreator(IBindingDataGridColumn columnDefinition);
}
