using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// This class holds the info structure for one column.
    /// </summary>
    public class ColumnInfo
    {
        /// <summary>
        /// Create a ColumnInfo object with a column name and a row type map to the type for the column in that row type.
        /// </summary>
        /// <param name="columnName">The name of the column.</param>
        /// <param name="rowType">The row type where we establish the column type.</param>
        /// <param name="columnType">The type of the column we establish the map to.</param>
        public ColumnInfo(string columnName, LcTkTableEnum rowType, ColumnTypeEnum columnType)
        {
            m_column_name = columnName;
            AddColumnTypeMap(rowType, columnType);
        }

        /// <summary>
        /// Add another row type to column type map to the internal structure.
        /// </summary>
        /// <param name="rowType">The row type we establish the map to.</param>
        /// <param name="columnType">The type for the column in that row type.</param>
        public void AddColumnTypeMap(LcTkTableEnum rowType, ColumnTypeEnum columnType)
        {
            // Indexer assignment rather than Add: registering the same row type again replaces its
            // column type instead of throwing.
            m_column_types[rowType] = columnType;
        }

        /// <summary>
        /// Return the current column type, which is the first column type found in the mapping.
        /// </summary>
        public ColumnTypeEnum ColumnType
        {
            get {
                // Dictionary enumeration order is not guaranteed by the framework, so when several
                // row types map to different column types, which one is returned here is not
                // defined. Consistent mappings make this irrelevant.
                foreach (ColumnTypeEnum eColumnType in ColumnTypes.Values)
                {
                    return eColumnType;
                }

                // Only reached when no row type has been mapped, which the constructor never
                // leaves, unless ColumnTypes is cleared from outside.
                return ColumnTypeEnum.FixedColumn;
            }
        }

        /// <summary>
        /// The name of the column
        /// </summary>
        public string ColumnName { get { return m_column_name; } }

        /// <summary>
        /// The Dictionary of row type to column type
        /// </summary>
        public Dictionary<LcTkTableEnum, ColumnTypeEnum> ColumnTypes { get { return m_column_types; } }

        /// <summary>
        /// Internal Dictionary of row type to column type
        /// </summary>
        private Dictionary<LcTkTableEnum, ColumnTypeEnum> m_column_types = new Dictionary<LcTkTableEnum, ColumnTypeEnum>();

        /// <summary>
        /// The name of the column
        /// </summary>
        private string m_column_name;
    }
}
