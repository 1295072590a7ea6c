namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Definition of a BindingDataGrid column whose cells show VariantData values: the header text
    /// and the binding path of each row's value.
    /// </summary>
    public class VariantDataColumn : IBindingDataGridColumn
    {
        public VariantDataColumn(string header, string property)
        {
            Header = header;
            Property = property;
        }

        public string Header { get; private set; }

        public string Property { get; private set; }
    }
}
