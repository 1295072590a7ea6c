/*
 * Column kinds given distinct bit values, so combinations like NumericInputColumn |
 * CalculationColumn (2 | 8 = 10) stay unambiguous.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    #region Using Directives

    

    #endregion

    public enum ColumnTypeEnum
    {
        None = 0,
        FixedColumn = 1,
        NumericInputColumn = 2,
        NonNumericInputColumn = 4,
        CalculationColumn = 8,
        RollupColumn = 16
    }
}
