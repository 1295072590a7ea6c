using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// Interface that can be used to query a row type field
    /// </summary>
    public class RowTypeField
    {
        /// <summary>
        /// Both tables start as INVALID so an unset row type or write table can be told apart from
        /// a real one.
        /// </summary>
        public RowTypeField()
        {
            DbWriteTable = LcTkTableEnum.INVALID;
            RowType = LcTkTableEnum.INVALID;
        }

        public string DbQueryFieldName { get; set; }
        public string DbWriteFieldName { get; set; }
        public LcTkTableEnum DbWriteTable { get; set; }
        public string FieldName { get; set; }
        public string ColumnName { get; set; }
        public LcTkTableEnum RowType { get; set; }
        public Type FieldType { get; set; }
    }

    /// <summary>
    /// This class holds the info structure for one field.
    /// </summary>
    public class FieldInfo
    {
        /// <summary>
        /// Create a FieldInfo object with a row type field.
        /// </summary>
        /// <param name="rowTypeField">The row type field object.</param>
        public FieldInfo(RowTypeField rowTypeField)
        {
            // The field name is taken from the first row type field only; fields added later do
            // not change it even if their FieldName differs.
            m_field_name = rowTypeField.FieldName;
            AddRowTypeField(rowTypeField);
        }

        /// <summary>
        /// Add another row type field to the internal structure.
        /// </summary>
        /// <param name="rowTypeField">The row type field.</param>
        public void AddRowTypeField(RowTypeField rowTypeField)
        {
            // Keyed by RowType with overwrite: a second field for the same row type replaces the
            // first. Fields left at the default INVALID row type all share one slot.
            m_row_type_fields[rowTypeField.RowType] = rowTypeField;
        }

        /// <summary>
        /// The name of the field
        /// </summary>
        public string FieldName { get { return m_field_name; } }

        /// <summary>
        /// The Dictionary of row type to row type field
        /// </summary>
        public Dictionary<LcTkTableEnum, RowTypeField> RowTypeFields { get { return m_row_type_fields; } }

        public Type FieldType
        {
            get {
                // Returns the type of whichever entry enumerates first; with mixed types across
                // row types the result is not defined by the dictionary.
                foreach (RowTypeField rowTypeField in RowTypeFields.Values)
                {
                    return rowTypeField.FieldType;
                }

                // Fallback when no row type field is present, so callers always get a non-null
                // type.
                return typeof(String);
            }
        }

        public string ColumnName
        {
            get {
                // Same first-entry rule as FieldType; null is returned when the map is empty, so
                // callers must handle a missing column name.
                foreach (RowTypeField rowTypeField in RowTypeFields.Values)
                {
                    return rowTypeField.ColumnName;
                }

                return null;
            }
        }

        /// <summary>
        /// Internal Dictionary of row type to row type field
        /// </summary>
        private Dictionary<LcTkTableEnum, RowTypeField> m_row_type_fields = new Dictionary<LcTkTableEnum, RowTypeField>();

        /// <summary>
        /// The name of the field
        /// </summary>
        private string m_field_name;
    }
}
