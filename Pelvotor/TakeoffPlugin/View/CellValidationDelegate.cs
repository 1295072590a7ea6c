/*
 * Callback that validates formula text for a cell, returning success plus storage text and an
 * error message as out values.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    #region Using Directives

    using System.Data;


    #endregion

    public delegate bool CellValidationDelegate(
        DataRow row,
        string columnName,
        string formulaText,
        out string storageFormulaText,
        out string errorMessage);
}
