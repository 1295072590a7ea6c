/*
 * Builds and maintains the DataTable behind a workbook grid, with one row per config-table record
 * identified by its row type and ID. CreateTable takes the schema from a static cache keyed by
 * table enum and shared by every builder, and builds it on first use from the maps that
 * GenerateColumnsMap derives from the table definition. Each field holds, per row type, a SQL
 * expression to read it and a table and column to write it. GetColumnsSqlText turns these into one
 * select list, and RefineDataRowAfterFill then overwrites the derived fields from the takeoff API.
 * Edits pass through UpdateDatabaseRecord, which skips display-only columns and raises
 * MarkedCellUpdated when a marked cell's value or formula changes. GenerateColumnsMap must run
 * before any query, write or lookup that reads the maps.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Input;
using System;
using System.Text;

using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.TakeoffPlugin.View;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// Abstract base for the workbook grid builders. Subclasses supply the inherited fixed columns
    /// and may override the table enum, the WHERE condition and the per-row refinement hooks.
    /// </summary>
    public abstract class WorkbookGridTableBuilder : TableBuilder
    {
        /// <summary>
        /// Raised through RaiseBeforeInsertRow. Together with AfterInsertRow it lets listeners
        /// bracket a row insertion performed by a subclass.
        /// </summary>
        public event EventHandler<EventArgs> BeforeInsertRow;

        public event EventHandler<EventArgs> AfterInsertRow;

        /// <summary>
        /// Raised once for each marked cell whose row is deleted, or whose value or formula field
        /// is edited. Listeners receive no details and must re-read the marked cells themselves.
        /// </summary>
        public event EventHandler<EventArgs> MarkedCellUpdated;

        /// <summary>
        /// The specification of the column names in row for the real column in the config table will be like:
        /// Step_UUID_Value, Step_UUID_Original Value, Step_UUID_Formula, Step_UUID_Formula_Type, Step_UUID_Units, Step_UUID_Units_Type, Step_UUID_Error
        ///
        /// The specification of the extension column names in row will be like:
        /// Param_Full_Breakdown_Structure_Value, Param_Full_Breakdown_Structure_Error
        ///
        /// </summary>
        public enum ConfigColumnSuffix
        {
            /// <summary>
            /// ConfigColumnSuffixStrings is indexed by (int) of these members, so they must stay
            /// consecutive from 0. For example, (int)Formula is 3 and ConfigColumnSuffixStrings[3]
            /// is "Formula", which yields field names such as "Length_Formula".
            /// </summary>
            Value = 0,
            Value_Editable,
            Original_Value,
            Formula,
            Formula_Editable,
            Formula_Type,
            Units,
            Units_Editable,
            Units_Type,
            Original_Units,
            Error,
            Status,
            CommentByteValue
        }

        /// <summary>
        /// Names of the extra per-row fields that are not config variables. As with
        /// ConfigColumnSuffix, ExtensionFieldStrings is indexed by (int) of these members.
        /// </summary>
        public enum ExtensionField
        {
            FullBS = 0,
            Marked,
            SavedViewpointImage,
            Hyperlink,
            CurrentActiveSheetId,
            Type,
            StepResource_ResourceName,
            StepResource_ItemName,
            ObjectResource_ResourceName
        }

        /// <summary>
        /// Enum.GetNames returns the names in ascending value order. Because the values run 0, 1, 2
        /// and so on, the array index equals the enum value.
        /// </summary>
        internal static readonly string[] ConfigColumnSuffixStrings = Enum.GetNames(typeof(ConfigColumnSuffix));
        internal static readonly string[] ExtensionFieldStrings = Enum.GetNames(typeof(ExtensionField));

        // The column type used in subclasses of this class
        public enum MarkedType
        {
            None = 0,
            CopyValue,
            CopyFormula,
            Cut
        }

        /// <summary>
        /// Enabled is 2, and GetExtensionColumns queries that number as a string literal for the
        /// Hyperlink field of every row. UpdateHyperlinkType may then change it per row.
        /// </summary>
        public enum HyperlinkType
        {
            None = 0,
            Disabled,
            Enabled
        }

        public enum ViewpointType
        {
            None = 0,
            Disabled,
            Enabled
        }

        /// <summary>
        /// These arrays map an enum value to its name by index, in the same way as
        /// ConfigColumnSuffixStrings.
        /// </summary>
        internal static readonly string[] MarkedTypeStrings = Enum.GetNames(typeof(MarkedType));
        internal static readonly string[] HyperlinkTypeStrings = Enum.GetNames(typeof(HyperlinkType));
        internal static readonly string[] ViewpointTypeStrings = Enum.GetNames(typeof(ViewpointType));

        /// <summary>
        /// If engaged in an edit operation the entity Id is used to create the datatable from a direct lookup to the entity
        /// in the database table.
        /// </summary>
        protected long? m_entity_id = null;

        /// <summary>
        /// Row type of the entity being edited. It stays INVALID until set, and while it is INVALID
        /// GetTableGenerationSqlText produces no query.
        /// </summary>
        protected LcTkTableEnum m_entity_type = LcTkTableEnum.INVALID;
        /// <summary>
        /// The columns of each table in the Workbook vary depending on the table selected.
        /// The first local_name is the column-name the belongs to both the table in the database and
        /// the column in the underlying base DataTable. The value of the LcTkTableType, tells whether
        /// the column is a fixed column, an input column, an calculation column or a rollup column.
        /// </summary>
        protected Dictionary<string, ColumnInfo> m_config_columns_map;

        /// <summary>
        /// Grid columns in display order. FillCellObjectColumn fills each of them with a cell
        /// object, and CreateTable may swap the Object and Comment entries.
        /// </summary>
        protected List<DisplayColumnInfo> m_display_columns;
        /// <summary>
        /// Dictionary of the full list of DB fields for a 'select * from' query. The data type for each field is obtained
        /// from the data base, and mapped to the table column name. Note multiple columns of the same underlying data type
        /// cannot be used with the same query..
        /// </summary>
        protected Dictionary<string, FieldInfo> m_fields_map;

        /// <summary>
        /// Static, so one schema per table enum is shared by every builder instance and subclass
        /// until ClearCachedTable empties it. Rows added to a cached table are shared in the same
        /// way.
        /// </summary>
        private static Dictionary<LcTkTableEnum, System.Data.DataTable> m_workbook_datatable_cache = new Dictionary<LcTkTableEnum, DataTable>();

        /// <summary>
        /// Built lazily by AssistantColumnNames and kept for the life of the instance.
        /// </summary>
        private List<string> m_assistant_column_names;

        /// <summary>
        /// Returns the shared DataTable for the current table enum. Columns are added only when the
        /// table is first created. The instance maps are rebuilt on every call, because the later
        /// query, refine and write steps read them.
        /// </summary>
        public override DataTable CreateTable()
        {
            // The cache key comes from the virtual GetTableNameSqlText, so a subclass that
            // overrides it shares a cache entry with any other builder that returns the same enum.
            LcTkTableEnum tableEnum = GetTableNameSqlText();

            // Set to false only when this call creates the table. That decides below whether the
            // schema still needs columns, types and the primary key.
            bool hasCached = true;

            // On a cache miss, base.CreateTable builds the table, which is stored before
            // GenerateColumnsMap runs. Its columns are completed further down.
            if (!m_workbook_datatable_cache.ContainsKey(tableEnum))
            {
                hasCached = false;
                DataTable dataTable = base.CreateTable();
                m_workbook_datatable_cache[tableEnum] = dataTable;
            }

            // m_table always points at the cached instance, so two builders for the same enum edit
            // the same DataTable.
            m_table = m_workbook_datatable_cache[tableEnum];

            // Rebuilt even on a cache hit, because m_display_columns, m_fields_map and
            // m_config_columns_map are per instance and start empty for a new builder.
            GenerateColumnsMap();

            if (!hasCached)
            {
                //add the 'display' columns to the datatable
                foreach (DisplayColumnInfo info in this.m_display_columns)
                {
                    // Display columns hold cell objects rather than database values. They are
                    // typed by CellObjectType and listed as database-invalid, so
                    // UpdateDatabaseRecord never writes them back.
                    String columnName = info.ColumnName;

                    m_table.Columns.Add(columnName);

                    // The DataType is set right after Columns.Add, while the column is still
                    // empty.
                    m_table.Columns[columnName].DataType = info.CellObjectType;

                    // On later calls this step is skipped, but the columns are already in the
                    // shared table.
                    this.DatabaseInvalidColumns.Add(columnName);
                }

                // Adds one column per field-map key, such as "Length_Value" or "Length_Formula",
                // so every alias in the select list built by GetColumnsSqlText has a matching
                // column.
                foreach (KeyValuePair<string, FieldInfo> entry in m_fields_map)
                {
                    m_table.Columns.Add(entry.Key);

                    // A null FieldType leaves the DataTable default column type, which is string.
                    if (entry.Value.FieldType != null)
                    {
                        m_table.Columns[entry.Key].DataType = entry.Value.FieldType;
                    }
                }

                // The ID column must be Int64, because later code unboxes row[ID] with (long)
                // casts and GetRowFromTable looks rows up by a long key.
                m_table.Columns[LcTkUtility.ConfigTableIDColumnName].DataType = typeof(Int64);

                // Composite key of Type and ID, because rows of different config tables can share
                // an ID. Rows.Find in GetRowFromTable needs this key.
                m_table.PrimaryKey = new DataColumn[] { m_table.Columns[WorkbookGridTableBuilder.ExtensionField.Type.ToString()], m_table.Columns[LcTkUtility.ConfigTableIDColumnName] };

                // Called once per cached schema, after every column and the key exist.
                OnTableSchemaChanged();
            }

            // Runs on every call because m_display_columns is rebuilt each time. If both an Object
            // and a Comment display column exist and Object comes later, the two swap places. For
            // example, Comment at 2 and Object at 5 become Object at 2 and Comment at 5.
            var columnComment = this.m_display_columns.Find(o => o.ColumnName.Equals(LcTkUtility.ConfigTableCommentColumnName));
            var columnObject = this.m_display_columns.Find(o => o.ColumnName.Equals("Object"));
            if (columnObject != null && columnComment != null)
            {
                var comment_index = this.m_display_columns.IndexOf(columnComment);
                var object_index = this.m_display_columns.IndexOf(columnObject);
                if (object_index > comment_index)
                {
                    this.m_display_columns[comment_index] = columnObject;
                    this.m_display_columns[object_index] = columnComment;
                }
            }
            // Returns the shared cached table, not a copy.
            return m_table;
        }

        /// <summary>
        /// Hook called only when a new cached schema has just been completed. It is not called on
        /// cache hits.
        /// </summary>
        protected virtual void OnTableSchemaChanged()
        {
        }

        /// <summary>
        /// Forces the next CreateTable for each enum to rebuild its schema. Tables already handed
        /// out keep their columns.
        /// </summary>
        public static void ClearCachedTable()
        {
            m_workbook_datatable_cache.Clear();
        }

        /// <summary>
        /// Builds "Select &lt;fields&gt; From &lt;db table&gt; Where &lt;condition&gt;" for the
        /// current entity. It needs EntityType, EntityId and a valid table enum.
        /// </summary>
        protected override string GetTableGenerationSqlText()
        {
            if ((EntityType == LcTkTableEnum.INVALID) ||
               !EntityId.HasValue ||
               GetTableNameSqlText() == LcTkTableEnum.INVALID)
            {
                // If any of the three inputs is missing, it returns DBNull.Value's string form
                // instead of a query.
                return DBNull.Value.ToString();
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("Select ");
            sb.Append(GetColumnsSqlText(GetTableNameSqlText()));
            sb.Append(" From ");
            // GetTableNameSqlText is called several times here. A subclass override must return
            // the same value each time, or the select list and the FROM table will not match.
            sb.Append(DocTakeoff.ConvertTableEnumToDBTableName(GetTableNameSqlText()));

            sb.Append(" Where ");

            // Subclasses can widen the selection by overriding GetConditionSqlText. The base
            // version matches only the entity's own ID.
            sb.Append(GetConditionSqlText(EntityId.Value, EntityType));

            return sb.ToString();
        }

        /// <summary>
        /// Selects a single record of the given row type by ID. It uses the same select list as the
        /// full query, so the result fits the same DataTable columns.
        /// </summary>
        protected override string GetSingleSelectionSqlText(long id, LcTkTableEnum entityType)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Select ");
            sb.Append(GetColumnsSqlText(entityType));
            sb.Append(" From ");
            sb.Append(DocTakeoff.ConvertTableEnumToDBTableName(entityType));

            sb.Append(" Where ");

            // For example, id 42 gives "<ID column> = 42".
            sb.Append(String.Format("{0} = {1}", LcTkUtility.ConfigTableIDColumnName, id));

            return sb.ToString();
        }

        /// <summary>
        /// Completes a freshly filled row. The variables are read before the base refinement. The
        /// update steps then overwrite query placeholders in order, and the cell objects are built
        /// last, from the updated row.
        /// </summary>
        protected override void RefineDataRowAfterFill(DataRow row, object userData)
        {
            // The ID is read through its string form, so it works whatever boxed numeric type the
            // fill produced.
            int id = int.Parse(row[LcTkUtility.ConfigTableIDColumnName.ToString()].ToString());
            LcTkTableEnum rowType = WorkbookGridTableBuilder.GetRowType(row);

            // One variable lookup per row, shared by UpdateOverrideData and UpdateInputData.
            TakeoffVariableCollection variableCollection = DocTakeoff.GetTakeoffTable(rowType).SelectVariables(id);

            base.RefineDataRowAfterFill(row, userData);

            // These steps write the row's plain fields. FillCellObjectColumn must run after them
            // because it builds each cell object from the row's current values.
            UpdateInheritedFixedColumnData(row);
            UpdateOverrideData(row, variableCollection);
            UpdateInputData(row, variableCollection);
            UpdateHyperlinkType(row);
            UpdateFullBS(row, userData);
            UpdateCommentValue(row);

            FillCellObjectColumn(row);  
        }

        /// <summary>
        /// Looks a row up by the (Type, ID) primary key set in CreateTable. It returns null for a
        /// null table, and also when no row matches, since Rows.Find returns null in that case.
        /// </summary>
        public override DataRow GetRowFromTable(System.Data.DataTable table, long entityId, LcTkTableEnum entityType)
        {
            if (table == null)
            {
                return null;
            }

            // Type is stored as the enum name string, because GetExtensionColumns queries it as a
            // quoted literal. The entityId is a long, matching the Int64 ID column.
            object[] primaryKeyValues = new object[] { entityType.ToString(), entityId };
            //search the row with configId and rowType
            return table.Rows.Find(primaryKeyValues);
        }

        /// <summary>
        /// Turns the serialized comment bytes into a comment count for display. The bytes sit in
        /// the Comment_CommentByteValue field and the count goes to Comment_Value, which the query
        /// fills with the literal 0.
        /// </summary>
        protected virtual void UpdateCommentValue(DataRow row)
        {
            string columnCommentforDisplay = DocTakeoff.Objects.Comment.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)ConfigColumnSuffix.CommentByteValue];
            string columnCommentforInt = DocTakeoff.Objects.Comment.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)ConfigColumnSuffix.Value];
            // Both fields must exist. For example, a table definition without a comment fixed
            // column has neither, and the row is left unchanged.
            bool isValidColumn = row.Table.Columns.Contains(columnCommentforDisplay) && row.Table.Columns.Contains(columnCommentforInt);
            if (isValidColumn)
            {
                // A DBNull or non-byte value makes "as" yield null, so such rows get a count of 0.
                var commentBytes = row[columnCommentforDisplay] as byte[];
                var commentCount = 0;
                if (commentBytes != null)
                {
                    var comments = new CommentCollection();
                    TakeoffCommentUtility.DeserializeComment(commentBytes, comments);
                    commentCount = comments.Count;
                }

                // The count is the number of deserialized comments. Three stored comments give 3.
                row[columnCommentforInt] = commentCount;
            }
        }

        /// <summary>
        /// Hook for subclasses to copy inherited fixed-column values into the row. It runs before
        /// the override and input updates.
        /// </summary>
        protected virtual void UpdateInheritedFixedColumnData(DataRow row)
        {
        }

        /// <summary>
        /// For each calculation or rollup column present in the row's variables, decides whether its formula and
        /// units are fixed, overridden or inherited, and writes that state into the row.
        /// </summary>
        private void UpdateOverrideData(DataRow row, TakeoffVariableCollection variableCollection)
        {
            LcTkTableEnum rowType = WorkbookGridTableBuilder.GetRowType(row);

            foreach (ColumnInfo columnInfo in m_config_columns_map.Values)
            {
                string columnName = columnInfo.ColumnName;
                
                // Only calculation and rollup columns carry formulas and inherited units (their
                // Formula, Formula_Type and Units_Type fields); input columns are left as queried.
                if (IsColumnOfType(columnName, ColumnTypeEnum.CalculationColumn | ColumnTypeEnum.RollupColumn))
                {
                    // A variable of that name may be absent for this row type, giving -1. The row
                    // then keeps the queried placeholders, such as the literal 'Inherit' types.
                    int index = variableCollection.Find(columnName);

                    if (index != -1)
                    {
                        string key;

                        // Formula resolution order: a fixed formula wins as Fixed, then a non-null
                        // own formula as Override, otherwise Inherit with the inherited formula.
                        // For example, no fixed formula and Formula null but InheritedFormula
                        // "A+B" gives Inherit with "A+B".
                        TakeoffVariable variable = variableCollection.GetItem(index);

                        //set the 'Formula Type'
                        CommonUtilities.InheritedTypeEnum formula_type = CommonUtilities.InheritedTypeEnum.Inherit;

                        // A null inherited formula is passed on as null to FormatStorageFormula.
                        // FormatStorageFormula's return value decides whether anything is written.
                        String formula = variable.InheritedFormula; ;
                        if (variable.IsInheritedFormulaNull)
                        {
                            formula = null;
                        }

                        if (variable.Definition.HasFixedFormula)
                        {
                            formula_type = CommonUtilities.InheritedTypeEnum.Fixed;
                            formula = variable.Formula;
                        }
                        else if (!variable.IsFormulaNull)
                        {
                            formula_type = CommonUtilities.InheritedTypeEnum.Override;
                            formula = variable.Formula;
                        }

                        // set the 'Units Type'
                        CommonUtilities.InheritedTypeEnum units_type = CommonUtilities.InheritedTypeEnum.Inherit;

                        // Units follow the same order. Without a fixed or own override, the
                        // variable's OriginalUnits are shown as inherited.
                        TakeoffUnits units = variable.OriginalUnits;

                        if (variable.Definition.HasFixedUnits)
                        {
                            units_type = CommonUtilities.InheritedTypeEnum.Fixed;
                            units = variable.Units;
                        }
                        else if (!variable.IsUnitsNull)
                        {
                            units_type = CommonUtilities.InheritedTypeEnum.Override;
                            units = variable.Units;
                        }

                        // Field names are built as "<column>_<suffix>", matching the keys that the
                        // Get*Columns methods put in m_fields_map.
                        key = columnName + "_" + ConfigColumnSuffixStrings[(int)ConfigColumnSuffix.Formula];

                        string new_formula_value = string.Empty;

                        // Assembly and composite rows are formatted as if they were item, resource
                        // or step rows. See GetTableTypeForFormulaEngine.
                        LcTkTableEnum rowTypeInFormulaEngine = GetTableTypeForFormulaEngine(rowType);

                        // The formula field is overwritten only when formatting succeeds.
                        // Otherwise it keeps the value read from the database or the fixed-formula
                        // literal.
                        if (CommonUtilities.FormatStorageFormula(formula, rowTypeInFormulaEngine, out new_formula_value))
                        {
                            row[key] = new_formula_value;
                        }

                        // For Fixed or Override units the queried Units field already holds the
                        // right value. Only inherited units are written from the variable.
                        if (units_type == CommonUtilities.InheritedTypeEnum.Inherit)
                        {
                            key = columnName + "_" + ConfigColumnSuffixStrings[(int)ConfigColumnSuffix.Units];
                            row[key] = units;
                        }

                        // Both type fields are always overwritten, replacing the 'Inherit' literal
                        // that the query supplied.
                        key = columnName + "_" + ConfigColumnSuffixStrings[(int)ConfigColumnSuffix.Formula_Type];
                        row[key] = formula_type;

                        key = columnName + "_" + ConfigColumnSuffixStrings[(int)ConfigColumnSuffix.Units_Type];
                        row[key] = units_type;
                    }
                }
            }
        }

        /// <summary>
        /// Hook for subclasses to fill input-variable fields from the variables looked up in
        /// RefineDataRowAfterFill.
        /// </summary>
        protected virtual void UpdateInputData(DataRow row, TakeoffVariableCollection variableCollection)
        {
        }

        /// <summary>
        /// Hook for subclasses to change the Hyperlink field, which the query sets to Enabled for
        /// every row.
        /// </summary>
        protected virtual void UpdateHyperlinkType(DataRow row)
        {
        }

        /// <summary>
        /// Replaces every display column's value with a new cell object built from the row and its
        /// row type. Earlier values in those columns are discarded.
        /// </summary>
        protected virtual void FillCellObjectColumn(DataRow row)
        {
            LcTkTableEnum rowType = WorkbookGridTableBuilder.GetRowType(row);

            foreach (DisplayColumnInfo info in m_display_columns)
            {
                string columnName = info.ColumnName;

                row[columnName] = info.CreateNewCellObject(columnName, row,rowType);
            }
        }

        /// <summary>
        /// Fills FullBS_Value with the breakdown list for the record. That field is left out of the
        /// SQL, so it stays unset until this runs.
        /// </summary>
        protected virtual void UpdateFullBS(DataRow row, object userData)
        {
            LcTkTableEnum rowType = WorkbookGridTableBuilder.GetRowType(row);

            // Object step rows are skipped and keep whatever FullBS value the row already has.
            if(rowType == LcTkTableEnum.LCTKTABLE_OBJECT_STEP)
            {
                return;
            }

            string columnName = ExtensionFieldStrings[(int)ExtensionField.FullBS] + "_" + ConfigColumnSuffixStrings[(int)ConfigColumnSuffix.Value];

            // The ID is read through its string form and parsed as long before the breakdown
            // lookup.
            List<string> list = CommonUtilities.GetBreakdownStringList(rowType, long.Parse(row[LcTkUtility.ConfigTableIDColumnName].ToString()));

            row[columnName] = new BreakdownObject(list);
        }

        /// <summary>
        /// Raises MarkedCellUpdated for each marked cell in the row being deleted, before the base
        /// class deletes it. Listeners can still read the marked rows at that point.
        /// </summary>
        protected override void DeleteTableRow(long rowId, LcTkTableEnum table)
        {
            // The marked cells are copied first, so the loop walks a snapshot even if a
            // MarkedCellUpdated handler changes the marked collection.
            List<CellInfo> emptyMarkedCell = new List<CellInfo>();

            foreach (CellInfo markedCell in TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells)
            {
                emptyMarkedCell.Add(markedCell);
            }

            foreach (CellInfo info in emptyMarkedCell)
            {
                // The marked row's ID must be a boxed Int64 for this unboxing cast, which
                // CreateTable's column type provides.
                long configTableId = (long)info.Row[LcTkUtility.ConfigTableIDColumnName];
                string typeStr = info.Row[WorkbookGridTableBuilder.ExtensionFieldStrings[(int)WorkbookGridTableBuilder.ExtensionField.Type]].ToString();
                LcTkTableEnum rowType;
                // If the Type text does not parse, rowType stays at default(LcTkTableEnum) and is
                // compared as that value.
                Enum.TryParse(typeStr, out rowType);
                if (configTableId == rowId && rowType == table)
                {
                    if (MarkedCellUpdated != null)
                    {
                        MarkedCellUpdated(this, EventArgs.Empty);
                    }
                }
            }
            // The base deletion runs last, after every notification.
            base.DeleteTableRow(rowId, table);
        }

        /// <summary>
        /// Changes that do not go through the database still notify listeners about marked cells.
        /// </summary>
        protected override void UpdateTableRowByColumnChanged(DataRow row, string columnName)
        {
            UpdateMarkedCells(row, columnName);
        }

        /// <summary>
        /// Writes an edited value. Display, Marked and Type columns are in DatabaseInvalidColumns
        /// and return at once, with neither a notification nor a write.
        /// </summary>
        protected override void UpdateDatabaseRecord(DataRow row, string column, object newValue)
        {
            if (DatabaseInvalidColumns.Contains(column))
            {
                return;
            }
            // Listeners are notified before the base class writes the new value.
            UpdateMarkedCells(row, column);
            base.UpdateDatabaseRecord(row, column, newValue);
        }

        /// <summary>
        /// Raises MarkedCellUpdated once for each marked cell in the same record, matched by ID and
        /// row type, whose column owns the edited value or formula field.
        /// </summary>
        private void UpdateMarkedCells(DataRow row, string columnName)
        {
            // Iterates a snapshot of the marked cells, as in DeleteTableRow.
            List<CellInfo> emptyMarkedCell = new List<CellInfo>();

            foreach (CellInfo markedCell in TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells)
            {
                emptyMarkedCell.Add(markedCell);
            }

            foreach (CellInfo info in emptyMarkedCell)
            {
                // The edited row's ID and type are the same on every pass. Only the marked cell's
                // values vary.
                long configTableId = (long)row[LcTkUtility.ConfigTableIDColumnName];
                long configTableIdInMark = (long)info.Row[LcTkUtility.ConfigTableIDColumnName];
                var typeStr = row[ExtensionFieldStrings[(int)ExtensionField.Type]].ToString();
                var typeStrInMark = info.Row[ExtensionFieldStrings[(int)ExtensionField.Type]].ToString();
                LcTkTableEnum rowType;
                Enum.TryParse(typeStr, out rowType);
                LcTkTableEnum rowTypeInMark;
                Enum.TryParse(typeStrInMark, out rowTypeInMark);
                //we need to find the match markedcell by configtableid and rowtype
                if (configTableId == configTableIdInMark && rowType == rowTypeInMark)
                {
                    // Only the _Value and _Formula fields count. For example, a mark on column
                    // "Length" fires for "Length_Value" and "Length_Formula" but not for
                    // "Length_Units".
                    if (String.Compare(columnName, info.Column + "_" + ConfigColumnSuffixStrings[(int)ConfigColumnSuffix.Value]) == 0
                        || String.Compare(columnName, info.Column + "_" + ConfigColumnSuffixStrings[(int)ConfigColumnSuffix.Formula]) == 0)
                    {
                        if (MarkedCellUpdated != null)
                        {
                            MarkedCellUpdated(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the select list in field-map order. A field defined for rowType becomes
        /// "&lt;query expr&gt; as &lt;field&gt;"; the query expression defaults to the field name
        /// when DbQueryFieldName is null. Fields of other row types become "null as &lt;field&gt;",
        /// so every table fills the same columns.
        /// </summary>
        protected string GetColumnsSqlText(LcTkTableEnum rowType)
        {
            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<string, FieldInfo> entry in m_fields_map)
            {
                FieldInfo fieldInfo = entry.Value;

                // Breakdown fields are left out of the SQL and filled by UpdateFullBS.
                if (fieldInfo.FieldType == typeof(BreakdownObject))
                {
                    continue;
                }
                RowTypeField rowTypeField = null;
                fieldInfo.RowTypeFields.TryGetValue(rowType, out rowTypeField);
                if (rowTypeField != null)
                {
                    // For example, a Length_Value field queried from column LEN gives "LEN as
                    // Length_Value,". A fixed-value field gives "'5' as Length_Value,".
                    sb.Append(String.Format("{0} as {1},", rowTypeField.DbQueryFieldName == null ? entry.Key : rowTypeField.DbQueryFieldName, entry.Key));
                }
                else
                {
                    sb.Append(String.Format("null as {0},", entry.Key));
                }
            }
            // Removes the trailing comma. With an empty field map, Length is 0, so Remove gets a
            // start of -1 and throws ArgumentOutOfRangeException.
            sb.Remove(sb.Length - 1, 1);

            return sb.ToString();
        }

        /// <summary>
        /// Table enum used for the schema cache, the config definition and the FROM clause. By
        /// default it is EntityType.
        /// </summary>
        public virtual LcTkTableEnum GetTableNameSqlText()
        {
            return EntityType;
        }

        /// <summary>
        /// Default condition: the ID column equal to entityId, for example "&lt;ID column&gt; =
        /// 42".
        /// </summary>
        protected virtual string GetConditionSqlText(long entityId, LcTkTableEnum entityType)
        {
            return String.Format("{0} = {1}", LcTkUtility.ConfigTableIDColumnName, entityId.ToString());
        }

        /// <summary>
        /// Rebuilds the three maps from the table definition. The step order sets the display
        /// column order: inherited fixed, fixed, extension, then config columns, before
        /// AdjustOrderOfDisplayColumns.
        /// </summary>
        protected virtual void GenerateColumnsMap()
        {
            // New collections are assigned each time, so callers holding the old DisplayColumns
            // list keep the previous contents.
            m_config_columns_map = new Dictionary<string, ColumnInfo>();
            m_display_columns = new List<DisplayColumnInfo>();
            m_fields_map = new Dictionary<string, FieldInfo>();

            LcTkTableEnum tableEnum = GetTableNameSqlText();

            LcTkTableDef tableDefine = LcTkConfigManager.Instance.GetTableDef(tableEnum);

            // An unknown table enum leaves all three maps empty, and GetColumnsSqlText would then
            // have no fields.
            if (tableDefine == null)
            {
                return;
            }

            // Runs first so that inherited columns come ahead of this table's own columns and
            // absorb later duplicates through the Add* merge methods.
            GetInheritFixedColumns(tableEnum);

            GetAllFixedColumns(tableDefine);

            GetExtensionColumns(tableDefine);

            GetAllConfigColumns(tableDefine);

            // Subclasses may reorder m_display_columns here. CreateTable's Object and Comment swap
            // runs afterwards.
            AdjustOrderOfDisplayColumns();

            return;
        }

        /// <summary>
        /// Called at the end of GenerateColumnsMap. The base version leaves the order unchanged.
        /// </summary>
        protected virtual void AdjustOrderOfDisplayColumns()
        {
        }

        /// <summary>
        /// Subclasses add their inherited fixed columns through AddConfigColumn, AddDisplayColumn
        /// and AddFiledInfo.
        /// </summary>
        protected abstract void GetInheritFixedColumns(LcTkTableEnum tableName);

        /// <summary>
        /// Names of fixed columns that are queried but not displayed. For such a column
        /// GetAllFixedColumns keeps the bare column name as the field key instead of appending
        /// "_Value".
        /// </summary>
        protected List<string> AssistantColumnNames
        {
            get
            {
                // Filled once on first use. The list has eighteen entries, some taken from names
                // defined elsewhere.
                if (m_assistant_column_names == null)
                {
                    m_assistant_column_names = new List<string>();
                    m_assistant_column_names.Add("ID");
                    m_assistant_column_names.Add("Parent");
                    m_assistant_column_names.Add("ModelItemId");
                    m_assistant_column_names.Add("ItemId");
                    m_assistant_column_names.Add("StepId");
                    m_assistant_column_names.Add("ObjectId");
                    m_assistant_column_names.Add("ResourceId");
                    m_assistant_column_names.Add("StepResourceId");
                    m_assistant_column_names.Add("ObjectStepId");
                    m_assistant_column_names.Add("Transparency");
                    m_assistant_column_names.Add("Color");
                    m_assistant_column_names.Add(LcTkUtility.ConfigTableCatalogIdColumnName);
                    m_assistant_column_names.Add(DocTakeoff.Objects.SavedViewpointId.Name);
                    m_assistant_column_names.Add(DocTakeoff.Objects.SheetId.Name);
                    m_assistant_column_names.Add(WorkbookGridTableBuilder.ExtensionField.Type.ToString());
                    m_assistant_column_names.Add("LineThickness");
                    m_assistant_column_names.Add("CountSymbol");
                    m_assistant_column_names.Add("CountSize");
                }

                return m_assistant_column_names;
            }
        }

        /// <summary>
        /// If engaged in an edit operation the entity Id is used to create the datatable from a direct lookup to the entity
        /// in the database table.
        /// </summary>
        public long? EntityId
        {
            get { return m_entity_id; }
            set { m_entity_id = value; }
        }

        /// <summary>
        /// We need to specify the table name for each concrete instance of this class. This
        /// table name will be used in query and rollup process.
        /// </summary>
        public LcTkTableEnum EntityType
        {
            get { return m_entity_type; }
            set { m_entity_type = value; }
        }

        /// <summary>
        /// Returns the current list instance, which GenerateColumnsMap replaces on each run.
        /// </summary>
        public List<DisplayColumnInfo> DisplayColumns
        {
            get { return m_display_columns; }
        }

        /// <summary>
        /// Maps a field key such as "Length_Value" to its column name "Length". It returns null for
        /// an unknown key.
        /// </summary>
        public string GetColumnName(string fieldName)
        {
            FieldInfo fieldInfo;

            m_fields_map.TryGetValue(fieldName, out fieldInfo);

            if (fieldInfo == null)
            {
                return null;
            }

            return fieldInfo.ColumnName;
        }

        /// <summary>
        /// the enum of LcTkColumnType is the combination of LcTkColumnType.FixedColumn, LcTkColumnType.InputColumn, LcTkColumnType.CalculationColumn, LcTkColumnType.RollupColumn
        /// So it must be checked using '&' as the bool operator to count for all inputs managed by this
        /// table
        /// Note that when displaying columns, we ignore the InputSelectionColumn as it is only a subset of the input column
        /// </summary>
        public bool IsColumnOfType(string columnName, ColumnTypeEnum columnType)
        {
            // Returns false for names missing from the config map, such as fixed or extension
            // columns.
            ColumnInfo columnInfo;
            bool hasFound = m_config_columns_map.TryGetValue(columnName, out columnInfo);

            // ColumnType is a flag set, so a column matches when it shares any flag with
            // columnType. For example, a RollupColumn column matches CalculationColumn |
            // RollupColumn.
            return (hasFound && ((columnInfo.ColumnType & columnType) != 0));
        }

        /// <summary>
        /// Uses ordinal, case-sensitive name comparison and returns null when nothing matches.
        /// </summary>
        public DisplayColumnInfo FindDisplayColumnByName(string columnName)
        {
            return m_display_columns.Find(x => string.Equals(x.ColumnName, columnName));
        }

        /// <summary>
        /// Copies nothing and passes EventArgs.Empty. The null check keeps the raise from failing
        /// when there are no subscribers.
        /// </summary>
        protected void RaiseBeforeInsertRow()
        {
            if (BeforeInsertRow != null)
            {
                BeforeInsertRow(this, EventArgs.Empty);
            }
        }

        protected void RaiseAfterInsertRow()
        {
            if (AfterInsertRow != null)
            {
                AfterInsertRow(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Adds a display column and query fields for each fixed column of the table definition.
        /// WBS and RBS are shown under the shared FullBS display column, and the comment column
        /// gets two fields.
        /// </summary>
        protected void GetAllFixedColumns(LcTkTableDef tableDefine)
        {
            string columnName = string.Empty;

            // Fixed columns are visited by index up to FixedColumnRefNum.
            for (int i = 0; i < tableDefine.FixedColumnRefNum; i++)
            {
                TakeoffColumnDefinition def = tableDefine.GetFixedColumn(i);

                columnName = def.Name;

                string fieldName = null;

                string columnNameForDisplay = columnName;

                /*
                 * Takeoff provides two fixed columns , WBS and RBS for Steps, and one fixed column ID for all tables.
                 * We will rename WBS and RBS to Full BS and rename the ID in the close-alike ID columns ( we have many of them) by
                 * adding the table enum name to the end ( ie. RESOURCE_STEPID, RESOURCE_ITEMID etc...)
                 */
                if (String.Equals(columnName, LcTkUtility.ConfigTableRBSColumnName)
                    || String.Equals(columnName, LcTkUtility.ConfigTableWBSColumnName))
                {
                    columnNameForDisplay = ExtensionFieldStrings[(int)ExtensionField.FullBS];
                }

                // The assistant-list check uses the display name, so WBS and RBS, displayed as
                // FullBS, are checked as "FullBS".
                if (!AssistantColumnNames.Contains(columnNameForDisplay))
                {
                    AddDisplayColumn(columnNameForDisplay, def.DisplayName, tableDefine.TableEnum, ColumnTypeEnum.FixedColumn);
                    fieldName = columnName + "_" + ConfigColumnSuffixStrings[(int)ConfigColumnSuffix.Value];
                }
                else
                {
                    // Assistant columns such as "Parent" keep the plain field key "Parent". A
                    // displayed column "Name" gets "Name_Value".
                    fieldName = columnName;
                }

                // The comment column is read as raw bytes into Comment_CommentByteValue.
                // Comment_Value is queried as the literal 0, has no write target, and gets its
                // count from UpdateCommentValue.
                if (columnName == LcTkUtility.ConfigTableCommentColumnName)
                {
                    fieldName = columnName + "_" + ConfigColumnSuffixStrings[(int)ConfigColumnSuffix.CommentByteValue];
                    RowTypeField rowTypeField1 = new RowTypeField();
                    rowTypeField1.DbQueryFieldName = columnName;
                    rowTypeField1.DbWriteFieldName = columnName;
                    rowTypeField1.DbWriteTable = tableDefine.TableEnum;
                    rowTypeField1.FieldName = fieldName;
                    rowTypeField1.ColumnName = columnName;
                    rowTypeField1.RowType = tableDefine.TableEnum;
                    rowTypeField1.FieldType = typeof(Byte[]);
                    AddFiledInfo(rowTypeField1);

                    // This replaces the field name chosen above, so a displayed comment column
                    // never uses the generic single field.
                    fieldName = columnName + "_" + ConfigColumnSuffixStrings[(int)ConfigColumnSuffix.Value];
                    RowTypeField rowTypeField2 = new RowTypeField();
                    rowTypeField2.DbQueryFieldName = " 0 ";
                    rowTypeField2.DbWriteFieldName = null;
                    rowTypeField2.DbWriteTable = tableDefine.TableEnum;
                    rowTypeField2.FieldName = fieldName;
                    rowTypeField2.ColumnName = columnName;
                    rowTypeField2.RowType = tableDefine.TableEnum;
                    rowTypeField2.FieldType = typeof(Int32);
                    AddFiledInfo(rowTypeField2);
                }
                else
                {
                    // The generic fixed column is queried and written under its own name in the
                    // table's own DB table. Its type is left to the DataTable default.
                    RowTypeField rowTypeField = new RowTypeField();
                    rowTypeField.DbQueryFieldName = columnName;
                    rowTypeField.DbWriteFieldName = columnName;
                    rowTypeField.DbWriteTable = tableDefine.TableEnum;
                    rowTypeField.FieldName = fieldName;
                    rowTypeField.ColumnName = columnName;
                    rowTypeField.RowType = tableDefine.TableEnum;
                    rowTypeField.FieldType = null;
                    AddFiledInfo(rowTypeField);
                }
            }
        }

        /// <summary>
        /// Adds fields that are computed or filled after the query rather than read from the
        /// database. Each is queried as a string literal and has no write target.
        /// </summary>
        protected void GetExtensionColumns(LcTkTableDef tableDefine)
        {
            // Every table except steps gets a FullBS_Value field typed BreakdownObject.
            // GetColumnsSqlText skips that type, so the value comes only from UpdateFullBS.
            if (String.Compare(tableDefine.DatabaseTableName, DocTakeoff.Steps.DbTableName) != 0)
            {
                // FullBS (just for query)
                RowTypeField rowTypeFieldForFullBS = new RowTypeField();
                rowTypeFieldForFullBS.DbQueryFieldName = string.Format("'{0}'", string.Empty);
                rowTypeFieldForFullBS.DbWriteFieldName = null;
                rowTypeFieldForFullBS.DbWriteTable = LcTkTableEnum.INVALID;
                rowTypeFieldForFullBS.FieldName = WorkbookGridTableBuilder.ExtensionFieldStrings[(int)ExtensionField.FullBS] + "_" + ConfigColumnSuffixStrings[(int)ConfigColumnSuffix.Value];
                rowTypeFieldForFullBS.ColumnName = WorkbookGridTableBuilder.ExtensionFieldStrings[(int)ExtensionField.FullBS];
                rowTypeFieldForFullBS.RowType = tableDefine.TableEnum;
                rowTypeFieldForFullBS.FieldType = typeof(BreakdownObject);
                AddFiledInfo(rowTypeFieldForFullBS);
            }

            // Only the objects table gets the saved-viewpoint image column, shown under the saved
            // viewpoint's display name.
            if (String.Compare(tableDefine.DatabaseTableName, DocTakeoff.Objects.DbTableName) == 0)
            {
                //Hyperlink Image (just for display)
                AddDisplayColumn(WorkbookGridTableBuilder.ExtensionField.SavedViewpointImage.ToString(), DocTakeoff.Objects.SavedViewpointId.DisplayName, tableDefine.TableEnum, ColumnTypeEnum.FixedColumn);
                RowTypeField rowTypeField = new RowTypeField();
                rowTypeField.DbQueryFieldName = string.Format("'{0}'", string.Empty);
                rowTypeField.DbWriteFieldName = null;
                rowTypeField.DbWriteTable = LcTkTableEnum.INVALID;
                rowTypeField.FieldName = WorkbookGridTableBuilder.ExtensionField.SavedViewpointImage.ToString() + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Value.ToString();
                rowTypeField.ColumnName = WorkbookGridTableBuilder.ExtensionField.SavedViewpointImage.ToString();
                rowTypeField.RowType = tableDefine.TableEnum;
                rowTypeField.FieldType = null;
                AddFiledInfo(rowTypeField);
            }

            // column for recording marked type(just for Display)
            RowTypeField markedRowTypeField = new RowTypeField();
            // Marked starts as 'None' on every row. It is also added to DatabaseInvalidColumns, so
            // edits to it are never written back.
            markedRowTypeField.DbQueryFieldName = string.Format("'{0}'", WorkbookGridTableBuilder.MarkedType.None);
            markedRowTypeField.DbWriteFieldName = null;
            markedRowTypeField.DbWriteTable = LcTkTableEnum.INVALID;
            markedRowTypeField.FieldName = WorkbookGridTableBuilder.ExtensionField.Marked.ToString();
            markedRowTypeField.ColumnName = WorkbookGridTableBuilder.ExtensionField.Marked.ToString();
            markedRowTypeField.RowType = tableDefine.TableEnum;
            markedRowTypeField.FieldType = null;
            AddFiledInfo(markedRowTypeField);
            // GenerateColumnsMap runs this on every CreateTable, so the name is added on every
            // call.
            DatabaseInvalidColumns.Add(WorkbookGridTableBuilder.ExtensionField.Marked.ToString());

            //Hyperlink Icon (just for Display)
            RowTypeField rowTypeFieldForHyperlinkIcon = new RowTypeField();
            // The enum is cast to int, so the literal is '2', not 'Enabled'.
            rowTypeFieldForHyperlinkIcon.DbQueryFieldName = string.Format("'{0}'", (int)WorkbookGridTableBuilder.HyperlinkType.Enabled);
            rowTypeFieldForHyperlinkIcon.DbWriteFieldName = null;
            rowTypeFieldForHyperlinkIcon.DbWriteTable = LcTkTableEnum.INVALID;
            rowTypeFieldForHyperlinkIcon.FieldName = WorkbookGridTableBuilder.ExtensionField.Hyperlink.ToString();
            rowTypeFieldForHyperlinkIcon.ColumnName = WorkbookGridTableBuilder.ExtensionField.Hyperlink.ToString();
            rowTypeFieldForHyperlinkIcon.RowType = tableDefine.TableEnum;
            rowTypeFieldForHyperlinkIcon.FieldType = null;
            AddFiledInfo(rowTypeFieldForHyperlinkIcon);

            LcTkTableEnum tableEnum = tableDefine.TableEnum;
            // Only objects, object steps and object resources carry a current active sheet ID, starting at 0.
            if (tableEnum == LcTkTableEnum.eOBJECTS
                || tableEnum == LcTkTableEnum.LCTKTABLE_OBJECT_STEP
                || tableEnum == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
            {
                //Current Active Sheet Id
                RowTypeField rowTypeFieldForCurrentActiveSheet = new RowTypeField();
                rowTypeFieldForCurrentActiveSheet.DbQueryFieldName = string.Format("'{0}'", "0");
                rowTypeFieldForCurrentActiveSheet.DbWriteFieldName = null;
                rowTypeFieldForCurrentActiveSheet.DbWriteTable = LcTkTableEnum.INVALID;
                rowTypeFieldForCurrentActiveSheet.FieldName = WorkbookGridTableBuilder.ExtensionField.CurrentActiveSheetId.ToString();
                rowTypeFieldForCurrentActiveSheet.ColumnName = WorkbookGridTableBuilder.ExtensionField.CurrentActiveSheetId.ToString();
                rowTypeFieldForCurrentActiveSheet.RowType = tableDefine.TableEnum;
                rowTypeFieldForCurrentActiveSheet.FieldType = null;
                AddFiledInfo(rowTypeFieldForCurrentActiveSheet);
            }

            //  'TYPE'
            RowTypeField rowTypeFieldForType = new RowTypeField();
            // The row type is queried as the enum name, for example 'eOBJECTS'. GetRowType parses
            // it back, and it forms part of the primary key.
            rowTypeFieldForType.DbQueryFieldName = string.Format("'{0}'", tableDefine.TableEnum);
            rowTypeFieldForType.DbWriteFieldName = null;
            rowTypeFieldForType.DbWriteTable = LcTkTableEnum.INVALID;
            rowTypeFieldForType.FieldName = WorkbookGridTableBuilder.ExtensionField.Type.ToString();
            rowTypeFieldForType.ColumnName = WorkbookGridTableBuilder.ExtensionField.Type.ToString();
            rowTypeFieldForType.RowType = tableDefine.TableEnum;
            rowTypeFieldForType.FieldType = null;
            AddFiledInfo(rowTypeFieldForType);
            // Type is never written back to the database through UpdateDatabaseRecord.
            DatabaseInvalidColumns.Add(WorkbookGridTableBuilder.ExtensionField.Type.ToString());
        }

        /// <summary>
        /// Adds config, display and query fields for every variable of the table. The column kind
        /// comes from the variable's purpose and numeric type.
        /// </summary>
        protected void GetAllConfigColumns(LcTkTableDef tableDefine)
        {
            for (int i = 0; i < tableDefine.ColumnRefNum; i++)
            {
                TakeoffVariableDefinition variable = tableDefine.GetColumnRef(i);

                // A purpose other than Input, Output or Quantity leaves None, which matches no
                // type in IsColumnOfType.
                ColumnTypeEnum columnType = ColumnTypeEnum.None;
                
                if (variable.Purpose == Purpose.Input)
                {
                    if (variable.VariableType == VariableType.NUMERIC)
                    {
                        columnType = ColumnTypeEnum.NumericInputColumn;
                    }
                    else
                    {
                        columnType = ColumnTypeEnum.NonNumericInputColumn;
                    }
                }
                else if (variable.Purpose == Purpose.Output)
                {
                    columnType = ColumnTypeEnum.CalculationColumn;
                }
                else if (variable.Purpose == Purpose.Quantity)
                {
                    columnType = ColumnTypeEnum.RollupColumn;
                }

                // For a name already added by another row type, both calls merge this table's
                // column type into the existing entry.
                AddConfigColumn(variable.Name, tableDefine.TableEnum, columnType);
                AddDisplayColumn(variable.Name, variable.DisplayName, tableDefine.TableEnum, columnType);

                // Every variable gets value and units fields. Only Output and Quantity variables
                // also get formula and error fields.
                GetVariableValueColumns(tableDefine, variable);

                if (variable.Purpose == Purpose.Output || variable.Purpose == Purpose.Quantity)
                {
                    GetVariableFormulaColumns(tableDefine, variable);
                    GetVariableErrorColumns(tableDefine, variable);
                }

                GetVariableUnitsColumns(tableDefine, variable);
            }
        }

        /// <summary>
        /// Adds the _Value, optional _Original_Value and _Status, and _Value_Editable fields of one
        /// variable.
        /// </summary>
        void GetVariableValueColumns(LcTkTableDef tableDefine, TakeoffVariableDefinition variable)
        {
            // value columns
            string dbQueryField = variable.ValueDbColumnName;
            string query_original_property_value = null;
            string query_property_value_status = null;

            // A variable with no value column is queried as its fixed value in quotes, for example
            // '12'.
            if (string.IsNullOrEmpty(dbQueryField))
            {
                dbQueryField = string.Format("'{0}'", variable.FixedValue);
            }

            LcTkTableEnum dbWriteTable = tableDefine.TableEnum;

            // **Special treatment for input variable.
            // **For input variable, there are two special treatments.
            // **1. If it has fixed value, we know it comes from PropertyMapping, and we will always query the latest
            //      value, so we ignore the original one stored in config table.
            // **2. If it is a numeric input variable, it has no meaning to treat NaN/Infinity as None, and thus we suppose
            //      the value passed from query is NaN/Infinity, and here we treat it as unknown value.
            //      So we will set the value as 0, any value other than NaN/Infinity or ignored is ok.
            if (variable.Purpose == Purpose.Input)
            {
                // For input, only override value in the object table is considered. Override value in object step/resource is not used.
                if (tableDefine.TableEnum != LcTkTableEnum.eOBJECTS)
                {
                    // For input variables on non-object rows, the value is queried as 0, together
                    // with a 0 original value when the value is not fixed.
                    dbQueryField = string.Format("{0}", 0);
                    if (!variable.HasFixedValue)
                    {
                        // This branch is used only when the value is not fixed, so only then is an
                        // Original_Value field added.
                        query_original_property_value = string.Format("{0}", 0);
                    }
                }
                else if (!variable.HasFixedValue)
                {
                    // Only object rows read the stored original value and property status, and
                    // only for variables without a fixed value.
                    query_original_property_value = variable.OriginalValueDbColumnName;
                    query_property_value_status = variable.PropertyStatusDbColumnName;
                }

                // Input edits are always written to the objects table, whatever the row type.
                dbWriteTable = LcTkTableEnum.eOBJECTS;
            }

            // Numeric variables get Double fields. Others use the DataTable default type.
            Type fieldType = null;
            if (variable.VariableType == VariableType.NUMERIC)
            {
                fieldType = typeof(Double);
            }

            // first normal value column
            AddFiledInfo(new RowTypeField()
            {
                DbQueryFieldName = dbQueryField,
                DbWriteFieldName = variable.ValueDbColumnName,
                DbWriteTable = dbWriteTable,
                FieldName = variable.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Value.ToString(),
                ColumnName = variable.Name,
                RowType = tableDefine.TableEnum,
                FieldType = fieldType
            });

            // second original value column
            if (query_original_property_value != null)
            {
                // Original value fields are written to the same table as the value, which is the
                // objects table for inputs.
                AddFiledInfo(new RowTypeField()
                {
                    DbQueryFieldName = query_original_property_value,
                    DbWriteFieldName = variable.OriginalValueDbColumnName,
                    DbWriteTable = dbWriteTable,
                    FieldName = variable.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Original_Value.ToString(),
                    ColumnName = variable.Name,
                    RowType = tableDefine.TableEnum,
                    FieldType = fieldType
                });
            }

            // third status value column
            if (query_property_value_status != null)
            {
                // Status is typed Int32 whatever the variable's type.
                AddFiledInfo(new RowTypeField()
                {
                    DbQueryFieldName = query_property_value_status,
                    DbWriteFieldName = variable.PropertyStatusDbColumnName,
                    DbWriteTable = dbWriteTable,
                    FieldName = variable.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Status.ToString(),
                    ColumnName = variable.Name,
                    RowType = tableDefine.TableEnum,
                    FieldType = typeof(Int32)
                });
            }

            // fourth Value_Editable column
            bool editable = !variable.HasFixedValue && variable.Purpose == Purpose.Input;
            // Value_Editable is the literal 'True' only for input variables without a fixed value.
            // It is display-only and never written.
            AddFiledInfo(new RowTypeField()
            {
                DbQueryFieldName = string.Format("'{0}'", editable.ToString()),
                DbWriteFieldName = null,
                DbWriteTable = LcTkTableEnum.INVALID,
                FieldName = variable.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Value_Editable.ToString(),
                ColumnName = variable.Name,
                RowType = tableDefine.TableEnum,
                FieldType = null
            });
        }

        /// <summary>
        /// Adds the _Formula, _Formula_Editable and _Formula_Type fields of an output or quantity
        /// variable.
        /// </summary>
        void GetVariableFormulaColumns(LcTkTableDef tableDefine, TakeoffVariableDefinition variable)
        {
            string query;
            string dbQueryField = variable.FormulaDbColumnName;

            // Without a formula column, the fixed formula is queried as a quoted literal.
            if (string.IsNullOrEmpty(dbQueryField))
            {
                dbQueryField = string.Format("'{0}'", variable.FixedFormula);
            }

            // first formula value column
            AddFiledInfo(new RowTypeField()
            {
                DbQueryFieldName = dbQueryField,
                DbWriteFieldName = variable.FormulaDbColumnName,
                DbWriteTable = tableDefine.TableEnum,
                FieldName = variable.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Formula.ToString(),
                ColumnName = variable.Name,
                RowType = tableDefine.TableEnum,
                FieldType = null
            });


            // second Formula_Editable column
            query = string.Format("'{0}'", (!variable.HasFixedFormula).ToString());
            // Formula_Editable is 'True' when there is no fixed formula.
            AddFiledInfo(new RowTypeField()
            {
                DbQueryFieldName = query,
                DbWriteFieldName = null,
                DbWriteTable = LcTkTableEnum.INVALID,
                FieldName = variable.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Formula_Editable.ToString(),
                ColumnName = variable.Name,
                RowType = tableDefine.TableEnum,
                FieldType = null
            });

            // third Formula_Type column
            AddFiledInfo(new RowTypeField()
            {
                DbQueryFieldName = string.Format("'{0}'", CommonUtilities.InheritedTypeEnum.Inherit),
                DbWriteFieldName = null,
                DbWriteTable = LcTkTableEnum.INVALID,
                FieldName = variable.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Formula_Type.ToString(),
                ColumnName = variable.Name,
                RowType = tableDefine.TableEnum,
                FieldType = null
            });
        }

        /// <summary>
        /// The error field is read from and written to the same DB column in the variable's own
        /// table.
        /// </summary>
        void GetVariableErrorColumns(LcTkTableDef tableDefine, TakeoffVariableDefinition variable)
        {
            // The first error value column
            AddFiledInfo(new RowTypeField()
            {
                DbQueryFieldName = variable.ErrorDbColumnName,
                DbWriteFieldName = variable.ErrorDbColumnName,
                DbWriteTable = tableDefine.TableEnum,
                FieldName = variable.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Error.ToString(),
                ColumnName = variable.Name,
                RowType = tableDefine.TableEnum,
                FieldType = null
            });
        }

        /// <summary>
        /// Adds units fields. Inputs get _Units, _Units_Editable and _Original_Units, written to
        /// the objects table; other variables get _Units, _Units_Editable and a _Units_Type
        /// placeholder.
        /// </summary>
        void GetVariableUnitsColumns(LcTkTableDef tableDefine, TakeoffVariableDefinition variable)
        {
            string query;
            string dbQueryField = variable.UnitsDbColumnName;
            // Fixed units are queried as their integer enum value in quotes.
            if (string.IsNullOrEmpty(dbQueryField))
            {
                dbQueryField = string.Format("'{0}'", (int)variable.FixedUnits);
            }
            LcTkTableEnum dbWriteTable = tableDefine.TableEnum;
            string query_original_property_units = null;

            // **Special treatment for input variable.
            // **For input variable, there are using special treatment for original unit which comes from PropertyMapping, and we
            //    will always query the latest value in Resource Properties here, so we ignore the original one
            //    stored in config table.
            if (variable.Purpose == Purpose.Input)
            {
                // only apply to objects
                if (tableDefine.TableEnum != LcTkTableEnum.eOBJECTS)
                {
                    // Input units on non-object rows are queried as 0 and come from the object
                    // instead.
                    dbQueryField = string.Format("'{0}'", 0);
                    // The 0 original units field is added only when the units are not fixed.
                    if (!variable.HasFixedUnits)
                    {
                        query_original_property_units = string.Format("'{0}'", 0);
                    }
                }
                else if (!variable.HasFixedUnits)
                {
                    // Object rows read the stored original units when the units are not fixed.
                    query_original_property_units = variable.OriginalUnitsDbColumnName;
                }

                // As with values, input unit edits are written to the objects table.
                dbWriteTable = LcTkTableEnum.eOBJECTS;

                // The first units column
                RowTypeField t = new RowTypeField();
                // Units fields are typed Int32 in both branches.
                t.DbQueryFieldName = dbQueryField;
                t.DbWriteFieldName = variable.UnitsDbColumnName;
                t.DbWriteTable = dbWriteTable;
                t.FieldName = variable.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Units.ToString();
                t.ColumnName = variable.Name;
                t.RowType = tableDefine.TableEnum;
                t.FieldType = typeof(Int32);
                AddFiledInfo(t);

                // The second Units_Editable column
                query = string.Format("'{0}'", (!variable.HasFixedUnits).ToString());
                // Inputs get no Units_Type field, and UpdateOverrideData writes that field only
                // for calculation and rollup columns.
                AddFiledInfo(new RowTypeField()
                {
                    DbQueryFieldName = query,
                    DbWriteFieldName = null,
                    DbWriteTable = LcTkTableEnum.INVALID,
                    FieldName = variable.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Units_Editable.ToString(),
                    ColumnName = variable.Name,
                    RowType = tableDefine.TableEnum,
                    FieldType = null
                });
            }
            else
            {
                // The first units column
                RowTypeField t = new RowTypeField();
                t.DbQueryFieldName = dbQueryField;
                t.DbWriteFieldName = variable.UnitsDbColumnName;
                t.DbWriteTable = dbWriteTable;
                t.FieldName = variable.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Units.ToString();
                t.ColumnName = variable.Name;
                t.RowType = tableDefine.TableEnum;
                t.FieldType = typeof(Int32);
                AddFiledInfo(t);


                // The second Units_Editable column
                query = string.Format("'{0}'", (!variable.HasFixedUnits).ToString());
                // Units_Editable is 'True' when there are no fixed units.
                AddFiledInfo(new RowTypeField()
                {
                    DbQueryFieldName = query,
                    DbWriteFieldName = null,
                    DbWriteTable = LcTkTableEnum.INVALID,
                    FieldName = variable.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Units_Editable.ToString(),
                    ColumnName = variable.Name,
                    RowType = tableDefine.TableEnum,
                    FieldType = null
                });

                // The third Units_Type column
                AddFiledInfo(new RowTypeField()
                {
                    DbQueryFieldName = string.Format("'{0}'", CommonUtilities.InheritedTypeEnum.Inherit),
                    DbWriteFieldName = null,
                    DbWriteTable = LcTkTableEnum.INVALID,
                    FieldName = variable.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Units_Type.ToString(),
                    ColumnName = variable.Name,
                    RowType = tableDefine.TableEnum,
                    FieldType = null
                });
            }

            // Set only in the input branch, so only input variables can get an Original_Units
            // field.
            if (query_original_property_units != null)
            {
                // The fourth Original_Units column
                RowTypeField t = new RowTypeField();
                t.DbQueryFieldName = query_original_property_units;
                t.DbWriteFieldName = variable.OriginalUnitsDbColumnName;
                t.DbWriteTable = dbWriteTable;
                t.FieldName = variable.Name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Original_Units.ToString();
                t.ColumnName = variable.Name;
                t.RowType = tableDefine.TableEnum;
                t.FieldType = typeof(Int32);
                AddFiledInfo(t);
            }
        }

        /// <summary>
        /// Adds a column to the config map or, when the name exists, records the column type for
        /// this row type on the existing entry.
        /// </summary>
        protected void AddConfigColumn(string columnName, LcTkTableEnum rowType, ColumnTypeEnum columnType)
        {
            ColumnInfo columnInfo = null;

            if (m_config_columns_map.TryGetValue(columnName, out columnInfo))
            {
                columnInfo.AddColumnTypeMap(rowType, columnType);
            }
            else
            {
                m_config_columns_map.Add(columnName, new ColumnInfo(columnName, rowType, columnType));
            }
        }

        /// <summary>
        /// Adds a display column, or merges the row type and column type into an existing column of
        /// the same name.
        /// </summary>
        protected void AddDisplayColumn(string columnName, string columnDisplayName, LcTkTableEnum rowType, ColumnTypeEnum columnType)
        {
            DisplayColumnInfo displayColumnInfo = FindDisplayColumnByName(columnName);

            if (displayColumnInfo != null)
            {
                /*
                 * the process here must be improved, because there will be collision as there are two displayed columns responding to
                 * fixed columns in config table,'wbs' and 'rbs' that cause an error in the wpfgrid control as it will not allow
                 * two columns to be displayed with the same name / columnheader.  As a workaround here, we simply recypher the
                 * name of the fixed column to 'full BS' when it is found to be duplicative. As we are about to release this 
                 * publicly, we don't want to spend time pulling apart and including multiple rows / fields in determining which
                 * is the most recent in the rollup ( it is in fixed column and displayable config position however there are
                 * multiple columns pertaining to WBS and RBS.  We need to change the way the system tracks this. )
                 */

                if (columnName.Equals(WorkbookGridTableBuilder.ExtensionField.FullBS.ToString()) && !columnDisplayName.Equals(displayColumnInfo.ColumnDisplayName))
                {
                    // When FullBS is added again with a different display name, as happens for WBS
                    // and RBS, the header becomes "<WBS name>/<RBS name>".
                    displayColumnInfo.ColumnDisplayName = string.Format("{0}/{1}", DocTakeoff.Items.WBS.DisplayName, DocTakeoff.Resources.RBS.DisplayName);
                }
                displayColumnInfo.AddColumnTypeMap(rowType, columnType);
            }
            else
            {
                m_display_columns.Add(new DisplayColumnInfo(columnName, columnDisplayName, rowType, columnType));
            }
        }

        /// <summary>
        /// Groups row-type fields by field key. The first row type creates the FieldInfo and later
        /// ones are added to it, so one column serves every row type.
        /// </summary>
        protected void AddFiledInfo(RowTypeField rowTypeField)
        {
            FieldInfo fieldInfo = null;
            if (m_fields_map.TryGetValue(rowTypeField.FieldName, out fieldInfo))
            {
                fieldInfo.AddRowTypeField(rowTypeField);
            }
            else
            {
                FieldInfo fieldInfo2 = new FieldInfo(rowTypeField);
                m_fields_map.Add(rowTypeField.FieldName, fieldInfo2);
            }
        }

        /// <summary>
        /// Parses the Type field back into the enum. Enum.Parse throws ArgumentException when the
        /// text is not a member name.
        /// </summary>
        public static LcTkTableEnum GetRowType(DataRow row)
        {
            return (LcTkTableEnum)Enum.Parse(typeof(LcTkTableEnum), row[ExtensionFieldStrings[(int)ExtensionField.Type]].ToString());
        }

        /// <summary>
        /// The ID must be a boxed Int64 for the cast.
        /// </summary>
        public override void GetEditRowTypeAndRowId(DataRow row, out LcTkTableEnum type, out long? id)
        {
            type = GetRowType(row);

            id = (long)row[LcTkUtility.ConfigTableIDColumnName];
        }

        /// <summary>
        /// Resolves where an edited field is written, using the field's entry for the row's type.
        /// When the field is unknown, or has no write column or table, it returns INVALID, an empty
        /// or null field and a null id.
        /// </summary>
        protected override void GetDatabaseMappingInfo(DataRow row, string fieldName, out LcTkTableEnum table, out string field, out long? id)
        {
            table = LcTkTableEnum.INVALID;
            field = string.Empty;
            id = null;

            FieldInfo fieldInfo;
            m_fields_map.TryGetValue(fieldName, out fieldInfo);
            if (fieldInfo == null)
            {
                return;
            }

            LcTkTableEnum rowType = GetRowType(row);

            // The row type comes from the row's Type value, so a field with no entry for that type
            // cannot be resolved here.
            RowTypeField rowTypeField = fieldInfo.RowTypeFields[rowType];

            table = rowTypeField.DbWriteTable;
            field = rowTypeField.DbWriteFieldName;

            // Extension and editable-flag fields have a null write column or an INVALID table, so
            // they return here with no id.
            if (String.IsNullOrEmpty(field) || (table == LcTkTableEnum.INVALID))
            {
                return;
            }

            // The id is set only when the field has a write target, so a non-null id means the
            // field can be written.
            id = (long)row[LcTkUtility.ConfigTableIDColumnName];
        }

        /// <summary>
        /// Maps the field key to its column name, then validates through that column's cell object.
        /// </summary>
        public override bool Validate(DataRow row, string filedName, string val, out string newVal, out string errorMessage)
        {
            newVal = val;
            errorMessage = string.Empty;

            string columnName = GetColumnName(filedName);
            return ValidateColumn(row, columnName, val, out newVal, out errorMessage);
        }

        /// <summary>
        /// Delegates to the cell object's own validation. When there is no row, no such column or
        /// no cell object, it accepts the input unchanged with an empty message.
        /// </summary>
        public bool ValidateColumn(DataRow row, string columnName, string val, out string newVal, out string errorMessage)
        {
            newVal = val;
            errorMessage = string.Empty;

            if (row != null && row.Table.Columns.Contains(columnName))
            {
                BaseCell oldCell = row[columnName] as BaseCell;
                if (oldCell != null)
                {
                    return oldCell.Validate(val, out newVal, out errorMessage);
                }
            }

            return true;
        }

        /// <summary>
        /// Maps assembly components and steps to items, composite resource components to resources,
        /// and object steps to steps. Every other type is passed through unchanged.
        /// </summary>
        LcTkTableEnum GetTableTypeForFormulaEngine(LcTkTableEnum row_type)
        {
            LcTkTableEnum rowTypeToFormulaEngine = row_type;

            if (rowTypeToFormulaEngine == LcTkTableEnum.TAKEOFF_ASSEMBLY_COMPONENTS || rowTypeToFormulaEngine == LcTkTableEnum.TAKEOFF_ASSEMBLY_STEPS)
            {
                rowTypeToFormulaEngine = LcTkTableEnum.eITEMS;
            }
            else if (rowTypeToFormulaEngine == LcTkTableEnum.TAKEOFF_COMPOSITE_RESOURCE_COMPONENTS)
            {
                rowTypeToFormulaEngine = LcTkTableEnum.eRESOURCES;
            }
            else if (rowTypeToFormulaEngine == LcTkTableEnum.LCTKTABLE_OBJECT_STEP)
            {
                rowTypeToFormulaEngine = LcTkTableEnum.LcTkTableStep;
            }
            return rowTypeToFormulaEngine;
        }
    }
}
