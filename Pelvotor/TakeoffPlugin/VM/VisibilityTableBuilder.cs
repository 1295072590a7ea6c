/*
 * Keeps an in-memory table of per-column visibility flags and widths for one utility view panel,
 * in step with the column visibility table in the embedded database. CreateTable defines the
 * schema keyed by column name, and the SQL builders fetch that panel's records. InsertTableRow and
 * DeleteTableRow apply committed database changes to the matching rows. A row may exist without a
 * database record, with a DBNull RowId; the first edit to such a row inserts the record and writes
 * the new id back. The m_no_update_to_db flag suppresses database writes while the code itself
 * fills or patches rows.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Data;
    using Autodesk.Pelvotor.Api.DocumentParts;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Api.Takeoff;
    using Autodesk.Pelvotor.TakeoffPlugin.Utils;

    /// <summary>
    /// Derives from TableBuilder, which supplies m_table and the base fill and update paths that
    /// the overrides below plug into.
    /// </summary>
    public class VisibilityTableBuilder : TableBuilder
    {
        /// <summary>
        /// Panel whose records this builder reads and writes; its integer value is the panel filter
        /// in the SQL and the panel value of inserted records.
        /// </summary>
        private LcTkUtilityViewPanel m_panel;
        public const string m_visibility_key_name = "Visibility";
        public const string m_width_key_name = "Width";
        /// <summary>
        /// While true, UpdateDatabaseRecord returns at once, so row changes made here to mirror the
        /// database or to seed new rows aren't written back.
        /// </summary>
        private bool m_no_update_to_db = false;
        /// <summary>
        /// Default widths by column name, shared by all instances and built on the first
        /// GetDefaultWidthForColumn call.
        /// </summary>
        private static Dictionary<string, double> m_default_column_width_map = null;

        public VisibilityTableBuilder(LcTkUtilityViewPanel viewPanel)
        {
            m_panel = viewPanel;
        }

        /// <override />
        public override DataTable CreateTable()
        {
            base.CreateTable();

            m_table.Columns.Add(DocTakeoff.GetColumnVisibilityTable().Column.Name);
            m_table.Columns.Add(m_visibility_key_name, typeof(bool));
            m_table.Columns.Add(m_width_key_name, typeof(double));
            m_table.Columns.Add(DocTakeoff.GetColumnVisibilityTable().RowId.Name, typeof(long));

            // The column name is the primary key, which lets InsertTableRow find a row with
            // Rows.Find and rejects two rows for the same column.
            m_table.PrimaryKey = new DataColumn[] { m_table.Columns[DocTakeoff.GetColumnVisibilityTable().Column.Name] };

            return m_table;
        }

        /// <override />
        public override DataRow GetRowFromTable(DataTable table, long entityId, LcTkTableEnum entityType)
        {
            if (table == null)
            {
                return null;
            }

            if (entityType != LcTkTableEnum.lcLctk_ColumnVisibilityTable)
            {
                return null;
            }

            // Linear scan by database id rather than by the primary key; rows whose RowId is
            // DBNull fail the long test and are never matched.
            foreach (DataRow row in table.Rows)
            {
                object rowIdValue = row[DocTakeoff.GetColumnVisibilityTable().RowId.Name];

                if (rowIdValue is long)
                {
                    long rowId = (long)rowIdValue;
                    if (rowId == entityId)
                    {
                        return row;
                    }
                }
            }

            return null;
        }

        /// <overrides>
        /// Returns the SQL text for retrieving visibility data from
        /// the embedded database for populating the data table.
        /// </overrides>
        protected override string GetTableGenerationSqlText()
        {
            // SQL to retrieve the visibility info from column visibility table
            StringBuilder str = new StringBuilder();

            // Add ROWID, visibility flag and column width.
            str.Append("Select ");
            str.Append(DocTakeoff.GetColumnVisibilityTable().RowId.Name);
            str.Append(",");

            str.Append(DocTakeoff.GetColumnVisibilityTable().Column.Name);
            // Aliasing the visibility and width fields to the key names makes the result columns
            // line up with m_visibility_key_name and m_width_key_name in the table.
            str.Append(string.Format(",{0} as {1}", DocTakeoff.GetColumnVisibilityTable().Visibility.Name, m_visibility_key_name));
            str.Append(string.Format(",{0} as {1}", DocTakeoff.GetColumnVisibilityTable().Width.Name, m_width_key_name));
            str.Append(" From ");

            str.Append(DocTakeoff.ConvertTableEnumToDBTableName(LcTkTableEnum.lcLctk_ColumnVisibilityTable));
            str.Append(" Where ");
            // Only records of this builder's panel are selected; the enum is written as its
            // integer value.
            str.Append(string.Format("{0}={1}", DocTakeoff.GetColumnVisibilityTable().Panel.Name, (int)this.m_panel));

            return str.ToString();
        }

        protected override string GetSingleSelectionSqlText(long id, LcTkTableEnum entityType)
        {
            // SQL to retrieve a single visibility record
            if (entityType != LcTkTableEnum.lcLctk_ColumnVisibilityTable)
            {
                return null;
            }

            StringBuilder str = new StringBuilder();
            // Reuses the panel query and narrows it by row id, so for id 42 the text ends with the
            // panel filter followed by " and ", the RowId field name and ='42'.
            str.Append(this.GetTableGenerationSqlText());
            str.Append(" and ");
            str.Append(string.Format("{0}='{1}'", DocTakeoff.GetColumnVisibilityTable().RowId.Name, id));
            return str.ToString();
        }

        /// <override />
        public override void GetEditRowTypeAndRowId(DataRow row, out LcTkTableEnum type, out long? id)
        {
            // The row must already hold a numeric RowId; the unboxing cast to long does not accept
            // DBNull.
            type = LcTkTableEnum.lcLctk_ColumnVisibilityTable;
            id = ((long)row[DocTakeoff.GetColumnVisibilityTable().RowId.Name]);
        }

        /// <override />
        protected override void GetDatabaseMappingInfo(DataRow row, string columnName, out LcTkTableEnum table, out string filed, out long? id)
        {
            // Get Database Table and column Name to Update
            table = LcTkTableEnum.lcLctk_ColumnVisibilityTable;
            // Only the Visibility and Width columns map to database fields; any other column
            // yields a null field name.
            if (columnName == m_visibility_key_name)
            {
                filed = LcTkUtility.ColumnVisibilityTableVisibilityColumnName;
            }
            else if (columnName == m_width_key_name)
            {
                filed = LcTkUtility.ColumnVisibilityTableWidthColumnName;
            }
            else
            {
                filed = null;
            }

            // Update the visibility flags to database for specific RowID
            id = ((long)row[DocTakeoff.GetColumnVisibilityTable().RowId.Name]);
        }

        /// <override />
        protected override void InsertTableRow(long rowId, LcTkTableEnum table)
        {
            if (table != LcTkTableEnum.lcLctk_ColumnVisibilityTable)
            {
                return;
            }

            // Reads the committed record back from the database so the table gets its stored
            // values.
            DataRow data = GetDataRowFromDatabase(rowId, table, false);
            if (data == null)
            {
                // May never happen since we are already in a transaction committed callback
                return;
            }

            // Find the existed row and update its information
            string cname = data[DocTakeoff.GetColumnVisibilityTable().Column.Name].ToString();
            // Matching is by column name, the primary key, so a record for a column that already
            // has a row, such as one added by AddColumnToDataTable with no RowId, updates that row
            // instead of adding a duplicate.
            DataRow existedRow = m_table.Rows.Find(cname);

            if (existedRow != null)
            {
                try
                {
                    existedRow.BeginEdit();

                    // Fill this existed row with updated record info
                    existedRow.ItemArray = data.ItemArray;

                    RefineDataRowAfterFill(existedRow, null);
                }
                finally
                {
                    existedRow.EndEdit();
                }

                // AcceptChanges marks the row Unchanged so the copied values are not left as
                // pending edits.
                existedRow.AcceptChanges();
            }
            else
            {
                // Fill New record
                FillSingleTableRecordWithDatabaseRow(data);
            }
        }

        /// <override />
        protected override void DeleteTableRow(long rowId, LcTkTableEnum table)
        {
            // A deleted record doesn't remove its row: the row is reset to the panel's default
            // visibility and width and its RowId cleared, so the column stays listed and a later
            // edit inserts a new record.
            DataRow data = GetRowFromTable(m_table, rowId, table);
            if (data != null)
            {
                string column_name = data[DocTakeoff.GetColumnVisibilityTable().Column.Name].ToString();
                bool visible = GetDefaultVisibilityForColumn(column_name);
                double width = GetDefaultWidthForColumn(column_name);

                data[m_visibility_key_name] = visible;
                data[m_width_key_name] = width;
                data[DocTakeoff.GetColumnVisibilityTable().RowId.Name] = System.DBNull.Value;
            }
        }

        protected override void UpdateDatabaseRecord(DataRow row, string column, object newValue)
        {
            if (m_no_update_to_db)
            {
                return;
            }

            // A DBNull RowId means the row has no record yet, so the edit becomes an insert of the
            // whole row rather than an update of one field.
            object rowId = row[DocTakeoff.GetColumnVisibilityTable().RowId.Name];
            if (rowId is System.DBNull)
            {
                string column_name = row[DocTakeoff.GetColumnVisibilityTable().Column.Name].ToString();
                bool visible = (bool)row[m_visibility_key_name];
                double width = (double)row[m_width_key_name];

                // Add this new record to database
                DatabaseUtilities.DBExecute(connection =>
                {
                    // The insert and the write-back of the new id run inside one DBExecute call
                    // that commits by returning Commit.
                    rowId = this.AddColumnToDatabase(connection, column_name, visible, width);
                    try
                    {
                        // The flag makes any UpdateDatabaseRecord call that the id assignment
                        // leads to return at once instead of inserting again; finally clears it
                        // even if the assignment throws.
                        m_no_update_to_db = true;
                        row[DocTakeoff.GetColumnVisibilityTable().RowId.Name] = rowId;
                    }
                    finally
                    {
                        m_no_update_to_db = false;
                    }
                    return EndTransactionType.Commit;
                }, Application.Resources.TryGetString("TakeoffPlugin_Workbook_Adjust_Column_Width_ToolTip"));
            }
            else
            {
                // Rows that already have a record take the base single-field update.
                base.UpdateDatabaseRecord(row, column, newValue);
            }
        }

        /// <override />
        public override bool Validate(DataRow row, string columnName, string val, out string newVal, out string errorMessage)
        {
            // A width edit arrives in the current culture and is written with the invariant
            // culture, as AddColumnToDatabase writes it.
            double width;
            // For example, in a culture with a comma decimal separator, "12,5" parses to 12.5 and
            // is passed on as "12.5"; other columns and unparsable text pass through unchanged,
            // and every value is accepted.
            newVal = (columnName == m_width_key_name && double.TryParse(val, out width)) ? width.ToString(System.Globalization.CultureInfo.InvariantCulture) : val;
            errorMessage = string.Empty;
            return true;
        }

        private long AddColumnToDatabase(PelvotorConnection connection, string columnName, bool visible, double width)
        {
            ColumnVisiblityTable columnVisibilityTable = DocTakeoff.GetColumnVisibilityTable();

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add(columnVisibilityTable.Column.Name, columnName);
            parameters.Add(columnVisibilityTable.Panel.Name, ((int)this.m_panel).ToString());
            // Visibility is stored as 1 or 0, and every parameter value is passed as a string.
            parameters.Add(columnVisibilityTable.Visibility.Name, visible ? "1" : "0");
            // Uses the invariant culture, so a fractional width is always written with a period as
            // the decimal separator.
            parameters.Add(columnVisibilityTable.Width.Name, width.ToString(System.Globalization.CultureInfo.InvariantCulture));

            // Add new record
            DatabaseUtilities.AddEntity(connection, LcTkTableEnum.lcLctk_ColumnVisibilityTable, parameters);

            // Returns the id the database reports for the last insert, which UpdateDatabaseRecord
            // writes into the row's RowId.
            return CommonUtilities.GetLastInsertRowId();
        }

        public void AddColumnToDataTable(string columnName, bool visible, double width)
        {
            // Adds a row for a column that has no database record; RowId keeps its DBNull default,
            // so the first user edit inserts the record through UpdateDatabaseRecord.
            DataRow row = m_table.NewRow();
            try
            {
                // Database writes are suppressed while the values are set.
                m_no_update_to_db = true;
                row.BeginEdit();
                row[DocTakeoff.GetColumnVisibilityTable().Column.Name] = columnName;
                row[m_visibility_key_name] = visible;
                row[m_width_key_name] = width;
            }
            finally
            {
                row.EndEdit();
                m_no_update_to_db = false;
            }

            // Adding a second row with a column name already present violates the primary key and
            // throws.
            m_table.Rows.Add(row);
            // AcceptChanges on the whole table leaves this row, and any other pending rows,
            // Unchanged.
            m_table.AcceptChanges();
        }

        public bool GetDefaultVisibilityForColumn(string columnName)
        {
            // Only the Quantify panel hides columns by default, comparing names case-sensitively;
            // every other column, and every column on other panels, is visible.
            if (m_panel == LcTkUtilityViewPanel.LcTk_View_Quantify)
            {
                // "Count", "Description1", "Description2" - are hidden by default
                if (columnName.Equals("Count")
                    || columnName.Equals("Description1")
                    || columnName.Equals("Description2"))
                {
                    return false;
                }
            }

            return true;
        }

        public double GetDefaultWidthForColumn(string columnName)
        {
            // Built once on first use; later calls on any instance reuse the static map.
            if (m_default_column_width_map == null)
            {
                m_default_column_width_map = new Dictionary<string, double>();
                m_default_column_width_map["Status"] = 50;
                m_default_column_width_map[WorkbookGridTableBuilder.ExtensionField.FullBS.ToString()] = 80;
                m_default_column_width_map[WorkbookGridTableBuilder.ExtensionField.SavedViewpointImage.ToString()] = 60;
                m_default_column_width_map[LcTkUtility.ObjectTableCommentColumnName] = 60;
            }

            double width;
            if (m_default_column_width_map.TryGetValue(columnName, out width))
            {
                return width;
            }

            // Any column not in the map, for example "Description1", gets 150.
            return 150;
        }
    }
}
