namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// A bound column definition that BindingDataGrid shows as plain text when no creator is
    /// registered for its type.
    /// </summary>
    public interface IBindingDataGridTextColumn : IBindingDataGridColumn
    {
    }
}
