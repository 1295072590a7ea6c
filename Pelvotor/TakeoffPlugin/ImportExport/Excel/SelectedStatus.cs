/*
 * Three selection states: none, selected, and parent selected.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Excel
{
    public enum SelectedStatus
    {
        None,
        Seleted,
        SeletedParent
    }
}
