using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// TableBuilder is responsible for following:
    /// 1 Retrieve the TableEntity info from DB for specific table, and convert to DataTable.
    /// 2 Observe the database change;
    /// 3 Mirror the changes to the DataTable.
    /// </summary>
    public abstract class TableBuilder : ITKDBResponder
    {
        /// <summary>
        /// Each Takeoff Entity (Note, Takeoff, Markup, etc.) has a key - id/RowId
        /// We are basing all our views on this key
        /// </summary>
        public const string m_row_id_db_field_name = "RowId";

        /// <summary>
        /// Current connection to the Database
        /// </summary>
        protected PelvotorConnection m_connection;

        /// <summary>
        /// Table of data view 
        /// </summary>
        protected DataTable m_table;

        /// <summary>
        /// Set while the table is being updated from the database, so column changes are not written back.
        /// </summary>
        protected bool m_update_from_db;

        /// <summary>
        /// DatabaseCache for data fetched from database, as the query takes time, to speed up wa should store the data query from database;
        /// </summary>
        public readonly DatabaseCache DBCache = new DatabaseCache();
        
        /// <summary>
        /// Invalid columns list that will not be updated to database, should be defined in derived class.
        /// </summary>
        private List<string> m_database_invalid_columns;

        /// <summary>
        /// Get the Takeoff Entity sql text
        /// </summary>
        /// <returns></returns>
        protected abstract string GetTableGenerationSqlText();

        /// <summary>
        /// Get specific DataRow's database table info, which will be used to update the database record
        /// </summary>
        /// <param name="row"></param>
        /// <param name="fieldName"></param>
        /// <param name="table"></param>
        /// <param name="filed"></param>
        /// <param name="id"></param>
        protected abstract void GetDatabaseMappingInfo(DataRow row, string fieldName, out LcTkTableEnum table, out string filed, out long? id);

        public abstract void GetEditRowTypeAndRowId(DataRow row, out LcTkTableEnum table, out long? id);

        /// <summary>
        /// If enabled, the changes are rejected when a cell is set to its current value
        /// </summary>
        public bool m_reject_changes_when_set_equal_value = true;

        /// <summary>
        /// Create the TableBuilder, please note: this creates an empty DataTable, you will need to FillTableData to fill the table with data.
        /// </summary>
        public virtual DataTable CreateTable()
        {
            // This replaces any earlier table without detaching OnTableColumnChanged from it. The
            // new table has no rows until FillTableData runs.
            m_table = new DataTable();
            return m_table;
        }

        /// <summary>
        /// Clear the data in DataTable.
        /// </summary>
        public virtual void ClearTable()
        {
            // Nothing is done before CreateTable has run.
            if (m_table != null)
            {
                // The handler is detached first so that clearing rows is not taken as user edits
                // and written back. It stays detached until FillTableData attaches it again.
                m_table.ColumnChanged -= OnTableColumnChanged;
                m_table.Clear();
                DBCache.Clear();
                // This leaves the emptied table with no pending changes, so a later RejectChanges
                // cannot bring cleared rows back.
                m_table.AcceptChanges();
            }
        }

        /// <summary>
        /// Fill data in created DataTable.
        /// </summary>
        /// <param name="connection"></param>
        public virtual void FillTableData(PelvotorConnection connection)
        {
            // FillTableData needs CreateTable to have run first. Otherwise it returns without
            // storing the connection.
            if (m_table == null)
            {
                return;
            }

            // The handler is detached while rows are removed and loaded, so filling never writes
            // to the database. It is attached again only after the fill.
            m_table.ColumnChanged -= OnTableColumnChanged;
            m_table.Clear();

            m_connection = connection;

            InnerFillTableData(connection);

            // A fill that throws leaves the handler detached.
            m_table.ColumnChanged += OnTableColumnChanged;

        }
         
        /// <summary>
        /// Fill table data
        /// </summary>
        /// <param name="connection"></param>
        protected virtual void InnerFillTableData(PelvotorConnection connection)
        {
            using (var cmd = connection.CreateCommand())
            using (var adapter = new PelvotorDataAdapter(cmd))
            {
                var sql_text = GetTableGenerationSqlText();
                if (!String.IsNullOrEmpty(sql_text))
                {
                    adapter.SelectCommand.CommandText = sql_text;
                    //Item tree builders copy the data of the shared item tree builder, as the nested query is too slow.
                    if (null != SharedItemTreeBuilderMgr.Manager.SharedItemTreeBuilder &&
                        this is ItemTreeBuilder &&
                        this != SharedItemTreeBuilderMgr.Manager.SharedItemTreeBuilder)
                    {
                        // BeginLoadData suspends notifications and constraint checks during the
                        // bulk load. EndLoadData checks the constraints again.
                        m_table.BeginLoadData();
                        m_table.Load(SharedItemTreeBuilderMgr.Manager.SharedItemTreeBuilder.Table.CreateDataReader());
                        m_table.EndLoadData();
                    }
                    else if (NeedTempTableToFillData())
                    {
                        // A derived class that returns true from NeedTempTableToFillData must also
                        // return a table from GetTempTableToFillData. The base returns null.
                        var temp_table = GetTempTableToFillData();
                        adapter.Fill(temp_table);
                        // PreRefineDataRows runs once for all rows. Its result is passed to every
                        // RefineDataRowAfterFill call, so each row need not repeat the same query.
                        var value = PreRefineDataRows(temp_table.Rows);
                        RefineDataRowsAfterFill(temp_table, value);
                        m_table.BeginLoadData();
                        m_table.Load(temp_table.CreateDataReader());
                        m_table.EndLoadData();
                        temp_table.Dispose();
                    }
                    else
                    {
                        adapter.Fill(m_table);
                        var value = PreRefineDataRows(m_table.Rows);
                        RefineDataRowsAfterFill(m_table, value);
                    }
                    // Every loaded row ends in the Unchanged state, so a later RejectChanges
                    // returns to the loaded values.
                    m_table.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Whether the data is filled into a temp table first and then loaded into the DataTable.
        /// </summary>
        protected virtual bool NeedTempTableToFillData()
        {
            return false;
        }

        protected virtual DataTable GetTempTableToFillData()
        {
            return null;
        }

        /// <summary>
        /// Fill single record in Table if the table has key values
        /// </summary>
        public DataRow FillSingleTableRecord(long entityId, LcTkTableEnum entityType)
        {
            if (m_connection == null)
            {
                return null;
            }
            // refine is false here because FillSingleTableRecordWithDatabaseRow refines the copied
            // row itself. Refining the fetched row as well would do the work twice.
            var row = GetDataRowFromDatabase(entityId, entityType, false);
            if (row == null)
            {
                return null;
            }
            return FillSingleTableRecordWithDatabaseRow(row);
        }

        /// <summary>
        /// Fill single record in Table with DataRow directly
        /// </summary>
        public DataRow FillSingleTableRecordWithDatabaseRow(DataRow databaseRow)
        {
            if (databaseRow == null)
            {
                return null;
            }
            var row = m_table.NewRow();
            try
            {
                row.BeginEdit();
                // The row's values are copied by position. The database row's table must therefore
                // have the same columns in the same order as m_table, as a Clone from GetTempTable
                // does.
                row.ItemArray = databaseRow.ItemArray; //这里省略每个字段的赋值  
                RefineDataRowAfterFill(row, null);
            }
            finally
            {
                row.EndEdit();
            }
            m_table.Rows.Add(row);
            // The inserted row is marked Unchanged, so it counts as the database state and not as
            // a pending edit.
            row.AcceptChanges();
            return row;
        }

        /// <summary>
        /// Refine row after fill.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="userData"></param>
        protected virtual void RefineDataRowsAfterFill(DataTable table, object userData)
        {
            var rows = table.Rows;
            try
            {
                // All rows enter edit mode before any is refined. Values set during refinement
                // stay proposed until the AcceptChanges call below ends every edit and commits
                // them together.
                foreach (DataRow row in rows)
                {
                    row.BeginEdit();
                }

                foreach (DataRow row in rows)
                {
                    RefineDataRowAfterFill(row, userData);
                } 
            }
            finally
            {
                // AcceptChanges runs even if a refinement throws. Rows refined so far are kept,
                // and all open edits are ended.
                table.AcceptChanges();
            }
        }

        /// <summary>
        /// Do some pre work before refine data rows, e.g.query the data rows
        /// </summary>
        protected virtual object PreRefineDataRows(DataRowCollection rows)
        {
            return null;
        }

        /// <summary>
        /// Initialize some data in data row before one specific data row is filled.
        /// Sub class could override this method to customize the data row before the data row is filled.
        /// </summary>
        protected virtual void RefineDataRowAfterFill(DataRow row, object userData)
        {
            
        }

        /// <summary>
        /// Get row from the table
        /// </summary>
        public virtual DataRow GetRowFromTable(DataTable table, long entityId, LcTkTableEnum entityType)
        {
            if (table == null)
            {
                return null;
            }

            // Rows.Find needs m_table to have a two-column primary key of id and then entity type,
            // in that order. Without a primary key it throws.
            return table.Rows.Find(new object[] { entityId, entityType });
        }

        /// <summary>
        /// Get single selection Sql Txt from the database based on the table row
        /// </summary>
        protected virtual string GetSingleSelectionSqlText(long id, LcTkTableEnum entityType)
        {
            return null;
        }

        /// <summary>
        /// On database inserted, the table will be changed if you have implemented InsertTableRow, and update m_update_from_db value, so the table column changed method won't refetch the data from database.
        /// </summary>
        public void OnDatabaseInsert(long rowId, LcTkTableEnum tableName)
        {
            // The flag makes OnTableColumnChanged ignore the cell writes below, so changes that
            // came from the database are not written back to it.
            m_update_from_db = true;
            InsertTableRow(rowId, tableName);
            m_update_from_db = false;
        }
        public void OnDatabaseDelete(long rowId, LcTkTableEnum tableName)
        {
            m_update_from_db = true;
            DeleteTableRow(rowId, tableName);
            m_update_from_db = false;
        }
        public void OnDatabaseUpdate(long rowId, LcTkTableEnum tableName)
        {
            m_update_from_db = true;
            UpdateTableRow(rowId, tableName);
            m_update_from_db = false;
        }

        /// <summary>
        /// Insert table row into the data table view
        /// </summary>
        protected virtual void InsertTableRow(long rowId, LcTkTableEnum table)
        {
            var row = GetRowFromTable(m_table, rowId, table);
            // Each (id, type) pair is inserted at most once. A notification for a row that is
            // already present is ignored.
            if (row != null)
            {//has found the row
                return;
            }
            row = FillSingleTableRecord(rowId, table);
            if (row != null)
            {
                row.AcceptChanges();
            }
        }

        /// <summary>
        /// Delete table row from the data table view.
        /// </summary>
        protected virtual void DeleteTableRow(long rowId, LcTkTableEnum table)
        {
            var row = GetRowFromTable(m_table, rowId, table);
            if (row != null)
            {
                row.Delete();
                // Delete followed by AcceptChanges removes the row from the table outright.
                // Nothing stays pending as a deleted row.
                row.AcceptChanges();
            }
        }
         
        /// <summary>
        /// Update row on data changing, smarter way is to take column type and value in the listener
        /// </summary>
        protected virtual void UpdateTableRow(long rowId, LcTkTableEnum table)
        {
            var row = GetRowFromTable(m_table, rowId, table);
            if (row == null)
            {
                return;//if we cannot find the row, just skip
            }
            var database_row = GetDataRowFromDatabase(rowId, table);
            if (database_row != null)
            {
                try
                {
                    row.BeginEdit(); //only modify the row cells that changed value in database, otherwise table will fire cell changed events to update database records, leading to database operation overhead and may lead to global argument exception.
                    foreach (DataColumn column in database_row.Table.Columns)
                    {
                        // Columns listed as not stored in the database are kept from the table, so
                        // refresh does not overwrite values set locally.
                        if (DatabaseInvalidColumns.Contains(column.ColumnName))
                        {
                            continue;
                        }

                        // Values are compared as boxed objects. A DBNull cell equals only DBNull,
                        // and only differing cells are written, each followed by its
                        // dependent-cell update.
                        if (!row[column.ColumnName].Equals(database_row[column]))
                        {
                            row[column.ColumnName] = database_row[column];
                            UpdateTableRowByColumnChanged(row, column.ColumnName);
                        }
                    }
                }
                finally
                {
                    row.EndEdit();
                }
            }
            // The row is accepted even when the database returned no single record, so no partial
            // edit remains pending.
            row.AcceptChanges();
        }

        /// <summary>
        /// Return the data row from database with id
        /// </summary>
        public DataRow GetDataRowFromDatabase(long rowId, LcTkTableEnum tableName, bool refine = true)
        {
            string sql_text = GetSingleSelectionSqlText(rowId, tableName);
            if (String.IsNullOrEmpty(sql_text))
            {
                return null;
            }

            // This query goes through the main document's takeoff database, not the stored
            // m_connection.
            using (var cmd = DocTakeoff.Database.Value.CreateCommand())
            using (var adapter = new PelvotorDataAdapter(cmd))
            {
                DataTable record_table = GetTempTable(tableName);
                adapter.SelectCommand.CommandText = sql_text;
                adapter.Fill(record_table);
                // Only exactly one matching record is used. Zero rows or duplicate rows both give
                // null.
                if (record_table.Rows.Count == 1)
                {
                    if (refine)
                    {
                        try
                        {
                            record_table.Rows[0].BeginEdit();
                            RefineDataRowAfterFill(record_table.Rows[0], null);
                        }
                        finally
                        {
                            record_table.Rows[0].EndEdit();
                        }
                    }
                    
                    return record_table.Rows[0];
                }
            }
            return null;
        }
        /// <summary>
        /// Generate temp table for database queryling, here to make the function overrideable to customize the table generation.
        /// </summary>
        protected virtual DataTable GetTempTable(LcTkTableEnum tableName)
        {
            return m_table.Clone();
        }

        /// <summary>
        /// Update table row by column, for some cell data rely on other cells, e.g.formula take value from components info.
        /// </summary>
        protected virtual void UpdateTableRowByColumnChanged(DataRow row, string columnName)
        {
            
        }

        /// <summary>
        /// Update the appropriate database record when a table column changes, to implement databinding
        /// </summary>
        private void OnTableColumnChanged(object sender, DataColumnChangeEventArgs args)
        {
            // Writes made while mirroring database notifications are skipped here.
            if (m_update_from_db)
            {
                return;
            }
            // ProposedValue is the new value, while the row's Current version still holds the old
            // one. UpdateDatabaseRecord relies on this difference.
            UpdateDatabaseRecord(args.Row, args.Column.ColumnName, args.ProposedValue);
        }

        /// <summary>
        /// Update database record by row changed
        /// </summary>
        protected virtual void UpdateDatabaseRecord(DataRow row, string column, object newValue)
        {
            if (DatabaseInvalidColumns.Contains(column))
            {
                return;//Should not update database for this column.
            }
            // A companion column such as "Width_" plus the Value_Editable suffix holds "True" or
            // "False". bool.Parse throws on any other text, including an empty cell.
            var readonlyColumnName = column + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Value_Editable;
            if (row.Table.Columns.Contains(readonlyColumnName) && !bool.Parse(row[readonlyColumnName].ToString()))
            {
                // RejectChanges reverts the whole row to its last accepted state, not only this
                // cell.
                row.RejectChanges();
                return;
            }
            var oldValue = row[column, DataRowVersion.Current];
            // Clearing a cell that is already null counts as no change.
            if (oldValue is DBNull && newValue == null)
            {
                row.RejectChanges();
                return;
            }
            if (oldValue.Equals(newValue))
            {
                if (m_reject_changes_when_set_equal_value)
                {
                    row.RejectChanges(); 
                }
                return;
            }
            string new_string = null;
            if (newValue != null && newValue != DBNull.Value)
            {
                new_string = newValue.ToString();
            }

            if (newValue is bool)
            {
                // Booleans are stored as integers, so true is written as "1" and false as "0".
                new_string = Convert.ToInt32(newValue).ToString();
            }
            
            // -1 marks the case where the mapping did not fill in a table.
            LcTkTableEnum table = (LcTkTableEnum)(-1);
            string db_field = null;
            long? id = null;
            GetDatabaseMappingInfo(row, column, out table, out db_field, out id);
            
            if (table != (LcTkTableEnum)(-1) && !String.IsNullOrEmpty(db_field) && id.HasValue)
            {
                // Validate may rewrite the value. Only the value it returns is written.
                if (!Validate(row, column, new_string, out new_string, out var error_message))
                {
                    row.RejectChanges();
                    return;
                }
                string message;
                // Table value 257 with column "Width" takes the column-width undo label. All other
                // edits take the generic label.
                if ((LcTkTableEnum.lcLctk_ColumnVisibilityTable == table) && column.Equals("Width"))
                {
                    message = Application.Resources.TryGetString("TakeoffPlugin_Workbook_Adjust_Column_Width_ToolTip");
                }
                else
                {
                    message = Application.Resources.TryGetString("TakeoffPlugin_Table_Builder_Column_Changed_Update_Database_ToolTip");
                }
                
                LcTkTableEnum editTable = (LcTkTableEnum)(-1);
                long? editRowId = -1L;
                GetEditRowTypeAndRowId(row, out editTable, out editRowId);

                if (editTable != (LcTkTableEnum)(-1) && editRowId.HasValue && editRowId.Value != -1)
                {
                    // The edited row is recorded as modified before the transaction runs. It stays
                    // recorded even if the update is later rolled back.
                    var estimatingUi = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.PseudoTakeoffDatabaseChange;
                    estimatingUi.Add(editTable, editRowId.Value, DatabaseChangeTypes.UpdatedRow);
                }
                // The update runs inside a labelled transaction, which makes it undoable under
                // that label.
                var response = DatabaseUtilities.DBExecute((connection =>
                 {
                     DatabaseUtilities.UpdateEntity(connection, table, id.Value, db_field, new_string);
                     return EndTransactionType.Commit;
                 })
                , message);
                //确保commit之后才进行数据库更新，否则undo不起作用，后面的UpdateDatabaseRecord是数据库Update之后的触发器.
                if (response.Type != EndTransactionType.Commit || !response.Succeed)
                {
                    // The cell reverts if the transaction was not committed or did not succeed.
                    row.RejectChanges();
                }
            }
            else//Not all the meta table has column name set。
            {
                // Columns with no database mapping keep the edit locally and never write it.
                row.AcceptChanges();

            }
        }

        /// <summary>
        /// Validate value in new cell, can customize mapping and convert logic in this method rather than root method
        /// </summary>
        public virtual bool Validate(DataRow row, string columnName, string val, out string newVal, out string errorMessage)
        {
            // By default every value passes unchanged, with no error message.
            newVal = val;
            errorMessage = string.Empty;
            return true;
        }

        public DataTable Table
        {
            get
            {
                return m_table;
            }
        }

        protected static DocumentTakeoff DocTakeoff
        {
            // This reads the main document each time, so it always follows whichever document is
            // current.
            get { return Application.MainDocument.GetTakeoff(); }
        }

        public List<string> DatabaseInvalidColumns
        {
            get
            {
                // The list is created on first use, so callers never receive null.
                if (m_database_invalid_columns == null)
                {
                    m_database_invalid_columns = new List<string>();
                }
                return m_database_invalid_columns;
            }
        }


        /// <summary>
        /// Get ids inherited from another table by specific id in specific table
        /// e.g. inherited reference SQL of MY_TAKEOFF_LEVEL in My_Note
        /// Select RowId From GX_GLOBAL_VALUE Where Reference In 
        /// (Select RowId From MY_TAKEOFF_LEVEL Where Reference In (Select ActiveId From MY_NOTE Where RowId = id))
        /// </summary>
        /// <param name="baseTable">base table</param>
        /// <param name="targetTable">target table</param>
        /// <param name="targetId">specific row id in target table</param>
        /// <returns></returns>
        protected string GetIdsByInheritReferenceSqlText(LcTkTableEnum baseTable, LcTkTableEnum targetTable, long targetId)
        {
            // Recursion ends when the base table reaches the target table. Example: for target id
            // 42 this returns "42". One level up, the result is "Select <id column> From <base
            // table> Where <reference> In (42)".
            if(baseTable == targetTable)
            {
                return targetId.ToString();
            }

            var inherited_table = LcTkTableUtility.GetFormulaInheritanceParentTableNameEnum(baseTable);
            if (LcTkTableEnum.INVALID == inherited_table)
            {
                // When a table has no inheritance parent (INVALID), DBNull's string form is placed inside
                // the enclosing In (...).
                return DBNull.Value.ToString();
            }

            var reference_name = LcTkTableUtility.GetReferenceColumnName(inherited_table, baseTable);
            StringBuilder sql_f = new StringBuilder();
            sql_f.Append("Select " + LcTkUtility.ConfigTableIDColumnName);
            sql_f.Append(" From " + DocTakeoff.ConvertTableEnumToDBTableName(baseTable));
            sql_f.Append(" Where " + reference_name + " In ");
            sql_f.Append("(");
            sql_f.Append(GetIdsByInheritReferenceSqlText(inherited_table, targetTable, targetId));
            sql_f.Append(")");

            return sql_f.ToString();
        }

        protected List<long> GetChildIdsFromParentId(LcTkTableEnum child, LcTkTableEnum parent, long parentId)
        {
            var referenceColumnName = LcTkTableUtility.GetReferenceColumnName(parent, child);
            // Returns null, not an empty list, when the two tables have no reference column.
            if(string.IsNullOrEmpty(referenceColumnName))
            {
                return null;
            }
            List<long> result = new List<long>();
            // The parent id is written into the SQL as a quoted literal.
            var sql = string.Format("Select {0} From {1} where {2}='{3}'",
                LcTkUtility.ConfigTableIDColumnName,
                DocTakeoff.ConvertTableEnumToDBTableName(child),
                referenceColumnName,
                parentId);

#pragma warning disable 612
            var children = DataReaderHelper.Select<long>(DocTakeoff.Database.Value, sql);
#pragma warning restore 612
            result.AddRange(children);
            return result;
        }
    }
}
