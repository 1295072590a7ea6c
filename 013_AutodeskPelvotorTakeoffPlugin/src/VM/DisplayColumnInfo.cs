using System;
using System.Data;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// Adds a display name to ColumnInfo and maps its column type to the concrete BaseCell subclass
    /// used in the grid.
    /// </summary>
    public class DisplayColumnInfo : ColumnInfo
    {
        /// <summary>
        /// Derived class of ColumnInfo that can be used to create BaseCell derived object.
        /// </summary>
        /// <param name="columnName">column name</param>
        /// <param name="rowType">Row type</param>
        /// <param name="columnType">Column type</param>
        public DisplayColumnInfo(string columnName, string columnDisplayName, LcTkTableEnum rowType, ColumnTypeEnum columnType) : base(columnName, rowType, columnType) { m_column_display_name = columnDisplayName; }

        /// <summary>
        /// The display name for the column.
        /// </summary>
        public string ColumnDisplayName { get { return m_column_display_name; } set { m_column_display_name = value; } }

        /// <summary>
        /// Get the BaseCell derived class object type that matches this ColumnInfo type.
        /// </summary>
        public Type CellObjectType
        {
            get
            {
                // Must stay in step with CreateNewCellObject: both switches map the same enum
                // values to the same cell classes.
                switch (ColumnType)
                {
                    case ColumnTypeEnum.FixedColumn:
                        return typeof(FixedCell);
                    case ColumnTypeEnum.NumericInputColumn:
                        return typeof(NumericInputCell);
                    case ColumnTypeEnum.NonNumericInputColumn:
                        return typeof(NonNumericInputCell);
                    case ColumnTypeEnum.CalculationColumn:
                        return typeof(CalculationCell);
                    case ColumnTypeEnum.RollupColumn:
                        return typeof(RollupCell);
                    default:
                        // Unlisted column types yield null, so callers must check before using the
                        // type.
                        return null;
                }
            }
        }

        /// <summary>
        /// Create a BaseCell derived object that matches this ColumnInfo type.
        /// </summary>
        /// <param name="columnName">column name</param>
        /// <param name="row">The data row the cell belongs to</param>
        /// <param name="rowType">Row type</param>
        public BaseCell CreateNewCellObject(string columnName, DataRow row, LcTkTableEnum rowType)
        {
            // The cell kind follows this column's type, not the rowType argument, which is only
            // passed through to the cell.
            switch (ColumnType)
            {
                case ColumnTypeEnum.FixedColumn:
                    return new FixedCell(columnName, row, rowType);
                case ColumnTypeEnum.NumericInputColumn:
                    return new NumericInputCell(columnName, row, rowType);
                case ColumnTypeEnum.NonNumericInputColumn:
                    return new NonNumericInputCell(columnName, row, rowType);
                case ColumnTypeEnum.CalculationColumn:
                    return new CalculationCell(columnName, row, rowType);
                case ColumnTypeEnum.RollupColumn:
                    return new RollupCell(columnName, row, rowType);
                default:
                    // A column type with no cell class gives null rather than throwing; callers
                    // must skip or handle the missing cell.
                    return null;
            }
        }

        /// <summary>
        /// The display name for the column.
        /// </summary>
        private string m_column_display_name;
    }
}
