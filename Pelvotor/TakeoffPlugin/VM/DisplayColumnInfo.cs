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

    /// <summary>
    /// A grid cell of a fixed column of a takeoff table (Name, Description, Full BS, Comment …): it shows the
    /// value the row's "_Value" field holds. It has no formula, units or error, overrides nothing, and is not
    /// edited in the grid.
    /// </summary>
    public class FixedCell : BaseCell
    {
        public FixedCell(string columnName, DataRow row, LcTkTableEnum rowType)
            : base(columnName, row, rowType)
        {
        }

        public override BaseCell Clone()
        {
            return new FixedCell(m_column_name, m_row, m_row_type);
        }

        public override object Value
        {
            get { return TryGetColumnValue(m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Value]); }
            set { SetColumnValue(m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Value], value, EditField.EditValue); }
        }

        public override string ValueForViewing
        {
            get
            {
                object value = Value;
                return value is DBNull || value == null ? String.Empty : value.ToString();
            }
        }

        public override object Formula { get { return DBNull.Value; } set { } }
        public override object Units { get { return 0; } set { } }
        public override LcTkFormulaErrorCode Error { get { return LcTkFormulaErrorCode.eNO_ERROR; } }
        public override bool Value_Editable { get { return false; } }
        public override bool Formula_Editable { get { return false; } }
        public override bool Units_Editable { get { return false; } }
        public override bool Value_Override { get { return false; } }
        public override bool Units_Override { get { return false; } }
        public override bool Formula_Override { get { return false; } }
        public override bool HasFormulaColumn { get { return false; } }
        public override bool HasUnitsColumn { get { return false; } }
        public override bool HasErrorColumn { get { return false; } }

        protected override int CompareValueTo(object obj)
        {
            // Values of one type (text, numbers, breakdown structures) compare as that type; an
            // empty value sorts below any other.
            object rhs = ((BaseCell)obj).TempValue;
            bool lhsEmpty = TempValue == null || TempValue is DBNull;
            bool rhsEmpty = rhs == null || rhs is DBNull;
            if (lhsEmpty || rhsEmpty)
                return lhsEmpty == rhsEmpty ? 0 : (lhsEmpty ? -1 : 1);
            if (TempValue is IComparable && TempValue.GetType() == rhs.GetType())
                return ((IComparable)TempValue).CompareTo(rhs);
            return String.Compare(TempValue.ToString(), rhs.ToString(), StringComparison.CurrentCulture);
        }

        public override void GetOverridenInfo(out string originalString, out string overrideString, out string differenceString)
        {
            originalString = null;
            overrideString = null;
            differenceString = null;
        }

        public override bool Validate(string val, out string newVal, out string errorMessage)
        {
            newVal = val;
            errorMessage = string.Empty;
            return true;
        }
    }
}
