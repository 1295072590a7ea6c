/*
 * Callback type that computes a CellData from a row and a column name.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    #region Using Directives

    #endregion

    public delegate CellData CheckStatusDelegate(System.Data.DataRow row, string columnName);
}
