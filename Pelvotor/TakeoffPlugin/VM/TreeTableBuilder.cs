/*
 * Builds one DataTable that shows rows from several database tables as a single tree, keyed by
 * entity ID plus table type. Subclasses describe the tables through DefineTableHierarchy, and each
 * description is a TableDesc. The fill SQL joins one select per description with "union all", and
 * literal columns tag each row with its own table type and its parents' table types. A
 * self-relation links each row to its UI parent, and a full breakdown path is computed by walking
 * up that chain. When a row's breakdown or UI parent changes, the new path is pushed down to its
 * children. Change notifications for tables outside the current descriptions are ignored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.TakeoffPlugin.Merge;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{

    public abstract class TreeTableBuilder : TableBuilder
    {
        #region Members
        /// <summary>
        /// Relation name used on both the main table's DataSet and each temp table's DataSet;
        /// UpdateChildFullBS finds child rows by this name.
        /// </summary>
        private const string m_ui_entity_relation = "UIEntityHierarchy";
        /// <summary>
        /// Filled by subclasses in DefineTableHierarchy and set to null by ClearTable;
        /// GetTableGenerationSqlText, GetSingleSelectionSqlText and UpdateFullBS index it directly,
        /// so it must be filled before they run.
        /// </summary>
        protected Dictionary<LcTkTableEnum, TableDesc> m_descriptions;
        /// <summary>
        /// Cache behind SortedDescriptions, built from the descriptions present at its first read.
        /// </summary>
        private List<LcTkTableEnum> m_sorted_descriptions;
        /// <summary>
        /// Maps an extension column to the SQL expression selected for it; the expression is
        /// inserted into the SQL text as written.
        /// </summary>
        private Dictionary<TreeTableEnum, string> m_extension_columns;

        /// <summary>
        /// Empty schema copy taken after the relation is set up; GetTempTable clears and reuses it.
        /// </summary>
        protected DataTable m_table_clone;
        #endregion



        #region Constructor
        /// <summary>
        /// Visible defaults to the literal '1' and Status to '0'; Visible and FullBreakdownString
        /// go into DatabaseInvalidColumns because neither is a field of any database table.
        /// </summary>
        public TreeTableBuilder()
        {
            ExtensionColumnsMap.Add(TreeTableEnum.Visible, "'1'");
            DatabaseInvalidColumns.Add(TreeTableEnum.Visible.ToString());

            ExtensionColumnsMap.Add(TreeTableEnum.Status, "'0'");

            DatabaseInvalidColumns.Add(TreeTableEnum.FullBreakdownString.ToString());
        }
        #endregion



        #region Members
        ///// <summary>
        ///// Member to create required columns in data table
        ///// </summary>
        ///// <returns>Return created data table</returns>
        public override DataTable CreateTable()
        {
            // The base call creates m_table, and the columns below are added to it.
            base.CreateTable();
         
            m_table.Columns.Add(TreeTableEnum.ID.ToString(),typeof(long));
            // IDs from different tables can coincide, so Type is part of the primary key next to
            // ID.
            m_table.Columns.Add(TreeTableEnum.Type.ToString(),typeof(LcTkTableEnum));

            m_table.Columns.Add(TreeTableEnum.LogicParent.ToString(), typeof(long));
            m_table.Columns.Add(TreeTableEnum.LogicParentType.ToString(), typeof(LcTkTableEnum));

            m_table.Columns.Add(TreeTableEnum.UIParent.ToString(), typeof(long));
            m_table.Columns.Add(TreeTableEnum.UIParentType.ToString(), typeof(LcTkTableEnum));

            m_table.Columns.Add(TreeTableEnum.Name.ToString());
            m_table.Columns.Add(TreeTableEnum.CatalogId.ToString(), typeof(Guid));
            m_table.Columns.Add(TreeTableEnum.BreakdownString.ToString());
            // Holds a BreakdownObject computed in memory by UpdateFullBS, not a value read from
            // the database.
            m_table.Columns.Add(TreeTableEnum.FullBreakdownString.ToString(), typeof (BreakdownObject));

            // Visible is added before AddExtensionColumn because the relation below needs it;
            // AddExtensionColumn then skips it because it already exists.
            m_table.Columns.Add(TreeTableEnum.Visible.ToString());
            AddExtensionColumn();

            // GetRowFromTable relies on this key order, ID first and then Type.
            m_table.PrimaryKey = new DataColumn [ ] { m_table.Columns [ TreeTableEnum.ID.ToString() ],
                                                      m_table.Columns[TreeTableEnum.Type.ToString()]};


            // A DataRelation can only be added inside a DataSet.
            DataSet table_set = new DataSet();
            table_set.Tables.Add(m_table);

            // Visible is in both key sets, so a row is a child only when its Visible value matches
            // its parent's. Passing false creates no constraints, so rows whose UI parent is
            // absent can still be stored.
            table_set.Relations.Add(m_ui_entity_relation, new DataColumn[]
            {
                m_table.Columns[TreeTableEnum.ID.ToString()],
                m_table.Columns[TreeTableEnum.Type.ToString()],
                m_table.Columns[TreeTableEnum.Visible.ToString()]
            },
            new DataColumn[]
            {
                m_table.Columns[TreeTableEnum.UIParent.ToString()],
                m_table.Columns[TreeTableEnum.UIParentType.ToString()],
                m_table.Columns[TreeTableEnum.Visible.ToString()]
            }, false);
            // Taken after the columns and primary key are final, so GetTempTable hands out the
            // full column set.
            m_table_clone = m_table.Clone();

            return m_table;
        }

        /// <summary>
        /// to fil data to tree data, we need the temp table to sych the data changed
        /// </summary>
        protected override bool NeedTempTableToFillData()
        {
            // Always true, so the base fill goes through GetTempTableToFillData.
            return true;
        }

        protected override DataTable GetTempTableToFillData()
        {
         
            // The clone belongs to no DataSet, so the UI relation is added again on a new DataSet;
            // without it GetChildRows would find no children in the temp table.
            DataTable temp_table = m_table.Clone();
            DataSet table_set = new DataSet();
            table_set.Tables.Add(temp_table);

            table_set.Relations.Add(m_ui_entity_relation, new DataColumn[]
            {
                temp_table.Columns[TreeTableEnum.ID.ToString()],
                temp_table.Columns[TreeTableEnum.Type.ToString()],
                temp_table.Columns[TreeTableEnum.Visible.ToString()]
            },
            new DataColumn[]
            {
                temp_table.Columns[TreeTableEnum.UIParent.ToString()],
                temp_table.Columns[TreeTableEnum.UIParentType.ToString()],
                temp_table.Columns[TreeTableEnum.Visible.ToString()]
            },false);
            return temp_table;
        }

        /// <summary>
        /// Adds a plain column for each ExtensionColumnsMap key that m_table does not yet have.
        /// </summary>
        protected virtual void AddExtensionColumn()
        {
            foreach (TreeTableEnum extension in ExtensionColumnsMap.Keys)
            {
                if (!m_table.Columns.Contains(extension.ToString()))
                {
                    m_table.Columns.Add(extension.ToString());
                }
            }
        }
        public override void FillTableData(PelvotorConnection connection)
        {
            // DefineTableHierarchy must run first, because the SQL generation below reads
            // m_descriptions.
            DefineTableHierarchy();
            base.FillTableData(connection);
        }

        /// <summary>
        /// Implementations fill m_descriptions with one TableDesc per database table shown in the
        /// tree.
        /// </summary>
        protected abstract void DefineTableHierarchy();
        public override void ClearTable()
        {
            base.ClearTable();
            // Set to null after clearing; TryGetTableDescription and SortedDescriptions handle
            // null, but the other members that index it do not.
            if (m_descriptions != null)
            {
                m_descriptions.Clear();
                m_descriptions = null;
            }
        }

        public override DataRow GetRowFromTable(DataTable table, long entityId,LcTkTableEnum entityType)
        {
            // Key values follow the primary key order (ID, Type); returns null when no row
            // matches.
            return table.Rows.Find(new object [] { entityId, entityType });
        }

        #region Member

        protected override void RefineDataRowAfterFill(DataRow row, object userData)
        {
            base.RefineDataRowAfterFill(row, userData);
            // Passing null makes UpdateFullBS fetch the ancestors' path itself, because a freshly
            // filled row has no parent list at hand.
            UpdateFullBS(row, null);
        }

        #endregion
  
        /// <summary>
        /// Created on first access, so the constructor can add entries before CreateTable runs.
        /// </summary>
        public Dictionary<TreeTableEnum,string> ExtensionColumnsMap
        {
            get
            {
                if (m_extension_columns == null)
                {
                    m_extension_columns = new Dictionary<TreeTableEnum, string>();
                }
                return m_extension_columns;
            }
        }
        #endregion

        /// <summary>
        /// One select per description, joined with "union all". Two descriptions A and B give
        /// "select &lt;A columns&gt;, &lt;A extensions&gt; from &lt;A table&gt; union all select
        /// ... from &lt;B table&gt;". Every TableDesc builds ColumnsMap with the same sequence of
        /// adds, so the columns line up across the selects. Empty descriptions give an empty
        /// string.
        /// </summary>
        protected override string GetTableGenerationSqlText()
        {
            StringBuilder sb = new StringBuilder();

            foreach (TableDesc desc in m_descriptions.Values)
            {
                if (sb.Length > 0)
                {
                    sb.Append(" union all ");
                }

                sb.AppendFormat("select {0}, {1} from {2}", desc.MappingSqlText, CreateExtensiontSqlText(desc), DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(DocTakeoff, desc.TableName));
            }

            return sb.ToString();
        }

        private string CreateExtensiontSqlText(TableDesc tableDesc)
        {
            StringBuilder sb = new StringBuilder();
            // Type, LogicParentType and UIParentType are selected as quoted integer literals of
            // the enum values, so every row from one table carries the same three type values.
            sb.Append(String.Format("'{0}' as {1}, '{2}' as {3}, '{4}' as {5}", (int)(tableDesc.TableName), TreeTableEnum.Type.ToString(), (int)tableDesc.LogicParentTableName, TreeTableEnum.LogicParentType.ToString(),(int)tableDesc.UIParentTableName, TreeTableEnum.UIParentType.ToString()));
         
            // A key gets a literal select only if m_table lacks its column; keys already added as
            // columns by CreateTable are not selected here.
            foreach (TreeTableEnum extension in ExtensionColumnsMap.Keys)
            {
                if (!m_table.Columns.Contains(extension.ToString()))
                {
                    sb.Append(String.Format(",{0} as {1}", ExtensionColumnsMap [ extension ], extension.ToString()));
                }
            }
            
            return sb.ToString();
        }
        protected override string GetSingleSelectionSqlText(long id, LcTkTableEnum entityType)
        {
            // Throws KeyNotFoundException for an undescribed type; the row-change overrides below
            // filter with IsRelatedTableChanged before reaching this.
            TableDesc desc = m_descriptions [ entityType ];

            // Same column list as the union query, limited to the one row whose configured ID
            // column equals id.
            string sql = String.Format("select {0}, {1} from {2} Where {3} = {4}" ,desc.MappingSqlText,CreateExtensiontSqlText(desc),DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(DocTakeoff, desc.TableName), LcTkUtility.ConfigTableIDColumnName, id);

            return sql;
        }

        #region Member
        private void UpdateChildFullBS(DataRow row, List<string> parentBreakdownStringList)
        {
            // GetChildRows matches this row's (ID, Type, Visible) against the children's
            // (UIParent, UIParentType, Visible).
            DataRow[] child_rows = row.GetChildRows(m_ui_entity_relation);
            foreach (DataRow child_row in child_rows)
            {
                UpdateFullBS(child_row, parentBreakdownStringList);
            }
        }


        /// <summary>
        /// Returns the parent's full breakdown list, or null when the row is null, has no UI
        /// parent, or its parent row is not in the table. Along the way it computes and stores the
        /// parent's FullBreakdownString when it is missing.
        /// </summary>
        private List<string> IterateRequestParentRowForFullBS(DataRow row)
        {
            if (row == null)
            {
                return null;
            }

            object parent_row_id = row [ TreeTableEnum.UIParent.ToString() ];
            if (parent_row_id == DBNull.Value)
            {
                return null;
            }

            // The parent's type is taken from the row's TableDesc.UIParentTableName, not from the
            // row's UIParentType column.
            DataRow parent_row = GetRowFromTable(row.Table, (long)parent_row_id,TryGetTableDescription((LcTkTableEnum)row[TreeTableEnum.Type.ToString()]).UIParentTableName);

            if (parent_row == null)
            {
                return null;
            }
            BreakdownObject parent_breakdown_object = parent_row [ TreeTableEnum.FullBreakdownString.ToString() ] as BreakdownObject;
            LcTkTableEnum tableEnum = (LcTkTableEnum)parent_row[TreeTableEnum.Type.ToString()];
            if (parent_breakdown_object == null)
            {
                // Climbs further up until an ancestor already holds a BreakdownObject or the root
                // is reached; each ancestor visited on the way gets its object stored.
                List<string> parentBreakdownStringList = IterateRequestParentRowForFullBS(parent_row);
                BreakdownObject breakdownObject = new BreakdownObject(parentBreakdownStringList, parent_row[TreeTableEnum.BreakdownString.ToString()].ToString());
                parent_row[TreeTableEnum.FullBreakdownString.ToString()] = breakdownObject;
                return breakdownObject.BreakDownStringList;  
            }
            return parent_breakdown_object.BreakDownStringList;
        }

        /// <summary>
        /// Sets the row's full breakdown to the parent list plus its own BreakdownString, then
        /// passes the new list down to its children. A null parentBreakdownStringList makes it look
        /// the ancestors up.
        /// </summary>
        private void UpdateFullBS(DataRow row, List<string> parentBreakdownStringList)
        {
            if (row == null)
            {
                return;
            }

            LcTkTableEnum tableType = (LcTkTableEnum)row[TreeTableEnum.Type.ToString()];

            // These rows get an empty BreakdownObject and their children are not visited from
            // here.
            if (string.IsNullOrEmpty(m_descriptions[tableType].BreakdownColumnName))
            {// Seems cell related tables and steps related tables have no FullBS infomation.
                row[TreeTableEnum.FullBreakdownString.ToString()] = new BreakdownObject();
                return;
            }

            if (parentBreakdownStringList == null)
            {
                parentBreakdownStringList = IterateRequestParentRowForFullBS(row);
            }

            BreakdownObject breakdownObject = new BreakdownObject(parentBreakdownStringList, row[TreeTableEnum.BreakdownString.ToString()].ToString());
            
            BreakdownObject old_breakdown_object = row[TreeTableEnum.FullBreakdownString.ToString()]  as BreakdownObject;
            // An unchanged path stops the walk, so an edit only touches the subtree whose paths
            // actually differ.
            if (old_breakdown_object != null && BreakdownObject.IsStringListEqual(old_breakdown_object.BreakDownStringList, breakdownObject.BreakDownStringList))
            {
                return;
            }
            row[TreeTableEnum.FullBreakdownString.ToString()] = breakdownObject;


            // Children are visited only if some description names this row's table as its UI
            // parent. One UpdateChildFullBS call covers children of every type, so the loop
            // returns after the first match.
            foreach (TableDesc desc in m_descriptions.Values)
            {
                if (desc.UIParentTableName == tableType)
                {
                    UpdateChildFullBS(row, breakdownObject.BreakDownStringList);
                    return;
                }
            }
        }
        #endregion

        protected override void InsertTableRow(long rowId, LcTkTableEnum tableName)
        {
            // Insert, delete and update notifications for tables outside m_descriptions are
            // dropped here, because such rows never belong in this tree.
            if (IsRelatedTableChanged(tableName))
            {
                base.InsertTableRow(rowId, tableName);
            }
        }

        protected override void DeleteTableRow(long rowId, LcTkTableEnum tableName)
        {
            if (IsRelatedTableChanged(tableName))
            {
                base.DeleteTableRow(rowId, tableName);
            }
        }

        protected override void UpdateTableRow(long rowId, LcTkTableEnum tableName)
        {
            if (IsRelatedTableChanged(tableName))
            {
                base.UpdateTableRow(rowId, tableName);
            }
        }

        public bool IsRelatedTableChanged(LcTkTableEnum tableName)
        {
            // True only for tables described by the current hierarchy.
            return m_descriptions.ContainsKey(tableName) ? true : false;
        }

        protected override void UpdateTableRowByColumnChanged(DataRow row, string column)
        {
            base.UpdateTableRowByColumnChanged(row, column);
            // A new breakdown string or UI parent changes the path of this row and of every row
            // below it.
            if (column == TreeTableEnum.BreakdownString.ToString() || column == TreeTableEnum.UIParent.ToString())
            {
                UpdateFullBS(row, null);
            }
        }

        #region For synching changed
        public override void GetEditRowTypeAndRowId(DataRow row, out LcTkTableEnum type, out long? id)
        {
            type = (LcTkTableEnum)row[TreeTableEnum.Type.ToString()];
            // The id is read from the column named LcTkUtility.ConfigTableIDColumnName, so the
            // row's table must contain a column with that name.
            id = (long)row[LcTkUtility.ConfigTableIDColumnName];
        }
        /// <summary>
        /// Maps a tree column back to the database field of the row's table. filed stays null when
        /// the name is not a TreeTableEnum value, the table is undescribed, or ColumnsMap has no
        /// entry. For example, Visible parses as TreeTableEnum but is not in ColumnsMap, so it gets
        /// null.
        /// </summary>
        protected override void GetDatabaseMappingInfo(DataRow row, string columnName, out LcTkTableEnum table, out string filed, out long? id)
        {
            table = (LcTkTableEnum)row[TreeTableEnum.Type.ToString()];
            filed = null;

            TableDesc tableDesc = TryGetTableDescription(table);
            TreeTableEnum treeEnum;
            if (tableDesc != null && Enum.TryParse(columnName, out treeEnum) && tableDesc.ColumnsMap.ContainsKey(treeEnum))
            {
                filed = tableDesc.ColumnsMap[treeEnum];
            }
         
            id = (long)row[TreeTableEnum.ID.ToString()];
        }
        #endregion



        /// <summary>
        /// Built from the descriptions present at its first read. For example, if Items has Groups
        /// as its UI parent and both are described, the list ends as [Groups, Items] whichever is
        /// enumerated first. With Items first, the list goes [Items], then [Items, Groups], and is
        /// then reversed.
        /// </summary>
        public ReadOnlyCollection<LcTkTableEnum> SortedDescriptions
        {
            get
            {
                if (m_descriptions == null)
                {
                    return null;
                }
                if (m_sorted_descriptions == null)
                {
                    m_sorted_descriptions = new List<LcTkTableEnum>();
                    foreach (TableDesc desc in m_descriptions.Values)
                    {
                        AddSortedDescription(desc, true);
                    }
                    m_sorted_descriptions.Reverse();
                }
                return new ReadOnlyCollection<LcTkTableEnum>(m_sorted_descriptions);
            }
        }
        /// <summary>
        /// Skips tables already listed. Otherwise it puts this table at the front (fromStart) or at
        /// the end, then appends its described UI parent and recurses up the chain.
        /// </summary>
        private void AddSortedDescription(TableDesc description,bool fromStart)
        {
            if(m_sorted_descriptions.Contains(description.TableName))
            {
                return;
            }
            if (fromStart)
            {
                m_sorted_descriptions.Insert(0,description.TableName);
            }
            else
            {
                m_sorted_descriptions.Add(description.TableName);
            }
            LcTkTableEnum uiParentName = description.UIParentTableName;
            if (m_descriptions.ContainsKey(uiParentName) && !m_sorted_descriptions.Contains(uiParentName))
            {
                AddSortedDescription(m_descriptions[uiParentName],false);
            }
        }

        /// <summary>
        /// Null-safe lookup; returns null when no hierarchy is defined or the type is not
        /// described.
        /// </summary>
        public TableDesc TryGetTableDescription(LcTkTableEnum entityType)
        {
            if (m_descriptions == null || !m_descriptions.ContainsKey(entityType))
            {
                return null;
            }
            return m_descriptions [ entityType ];
        }

        public String UIEntityRelation
        {
            get
            {
                return m_ui_entity_relation;
            }
        }

        /// <summary>
        /// The single clone is emptied on every call, so rows from an earlier call disappear once
        /// this runs again. The base temp table is used only when CreateTable has not run.
        /// </summary>
        protected override DataTable GetTempTable(LcTkTableEnum tableName)
        {
            if (m_table_clone != null)
            {
                if (m_table_clone.Rows.Count > 0)
                {
                    m_table_clone.Rows.Clear();
                }
                return m_table_clone;
            }
            return base.GetTempTable(tableName);
        }
    }

    /// <summary>
    /// Describes one database table shown in the tree: its own type, its logic and UI parent types,
    /// and the database columns behind the tree columns.
    /// </summary>
    public class TableDesc
    {
        public TableDesc(LcTkTableEnum tableName, LcTkTableEnum logicParentTableName, LcTkTableEnum uiParentTableName, string parentColumnName, string breakdownColumnName, string nameColumnName, bool isValidAtTreeRoot)
        {
            TableName = tableName;
            UIParentTableName = uiParentTableName;
            LogicParentTableName = logicParentTableName;
            ParentColumnName = parentColumnName;
            BreakdownColumnName = breakdownColumnName;
            NameColumnName = nameColumnName;
            IsValidAtTreeRoot = isValidAtTreeRoot;
        }

        public LcTkTableEnum TableName
        {
            get;
            private set;
        }

        public LcTkTableEnum LogicParentTableName
        {
            get;
            private set;
        }
        public LcTkTableEnum UIParentTableName
        {
            get;
            private set;
        }
        

        public string ParentColumnName
        {
            get;
            private set;
        }

        public string BreakdownColumnName
        {
            get;
            private set;
        }

        public string NameColumnName
        {
            get;
            private set;
        }

        public bool IsValidAtTreeRoot
        {
            get;
            private set;
        }

        /// <summary>
        /// Built on first access. LogicParent and UIParent both map to ParentColumnName;
        /// MappingSqlText overrides both for step resources under items.
        /// </summary>
        public Dictionary<TreeTableEnum,string> ColumnsMap
        {
            get
            {
                if (m_tree_columns_map == null)
                {
                    m_tree_columns_map = new Dictionary<TreeTableEnum, string>();
                    m_tree_columns_map.Add(TreeTableEnum.ID, LcTkUtility.ConfigTableIDColumnName);
                    m_tree_columns_map.Add(TreeTableEnum.Name, NameColumnName);
                    m_tree_columns_map.Add(TreeTableEnum.CatalogId, LcTkUtility.ConfigTableCatalogIdColumnName);
                    m_tree_columns_map.Add(TreeTableEnum.LogicParent, ParentColumnName);
                    m_tree_columns_map.Add(TreeTableEnum.UIParent, ParentColumnName);
                    m_tree_columns_map.Add(TreeTableEnum.BreakdownString, BreakdownColumnName);
                    m_tree_columns_map.Add(TreeTableEnum.Status, LcTkUtility.ItemTableStatusColumnName);
                    m_tree_columns_map.Add(TreeTableEnum.StepId, LcTkUtility.StepResourceTableStepIDColumnName);
                    m_tree_columns_map.Add(TreeTableEnum.ResourceId, LcTkUtility.StepResourceTableResourceIDColumnName);
                }
                return m_tree_columns_map;
            }
        }

        /// <summary>
        /// Each key becomes "expression as Key", in ColumnsMap order; an empty or null mapping
        /// becomes the literal ''. For example, an empty NameColumnName yields "'' as Name".
        /// </summary>
        public string MappingSqlText
        {
            get
            {
                StringBuilder sqlText = new StringBuilder();
                foreach (TreeTableEnum columnName in ColumnsMap.Keys)
                {
                    if (sqlText.Length > 0)
                    {
                        sqlText.Append(",");
                    }
                    // Step resources shown straight under their item get their UI parent from a SQL
                    // function of their own ID, while their logic parent is the step ID column.
                    if (columnName == TreeTableEnum.UIParent && TableName == LcTkTableEnum.StepResource && UIParentTableName == LcTkTableEnum.eITEMS)
                    {
                        sqlText.AppendFormat("{0}({1}) as {2}",LcTkUtility.GetStepResourceItemId, LcTkUtility.ConfigTableIDColumnName,columnName.ToString());
                    }
                    else if (columnName == TreeTableEnum.LogicParent && TableName == LcTkTableEnum.StepResource && UIParentTableName == LcTkTableEnum.eITEMS)
                    {
                        sqlText.AppendFormat("{0} as {1}", LcTkUtility.StepResourceTableStepIDColumnName, columnName.ToString());
                    }
                    else if (columnName == TreeTableEnum.Status)
                    {
                        // Status is read from the database only for item groups and items (the
                        // item tree's model refresh icons); other tables get an empty string.
                        if (TableName == LcTkTableEnum.eITEM_GROUPS || TableName == LcTkTableEnum.eITEMS)
                        {
                            sqlText.AppendFormat("{0} as {1}", (string.IsNullOrEmpty(ColumnsMap[columnName]) ? "''" : ColumnsMap[columnName]), columnName.ToString());
                        }
                        else
                        {
                            sqlText.AppendFormat("{0} as {1}", "''", columnName.ToString());
                        }
                    }
                    else if (columnName == TreeTableEnum.StepId || columnName == TreeTableEnum.ResourceId)
                    {
                        if (TableName == LcTkTableEnum.StepResource)
                        {
                            sqlText.AppendFormat("{0} as {1}", (string.IsNullOrEmpty(ColumnsMap[columnName]) ? "''" : ColumnsMap[columnName]), columnName.ToString());
                        }
                        else
                        {
                            // Tables other than step resources get the literal '0' for StepId and
                            // ResourceId, so every select in the union has the same columns.
                            sqlText.AppendFormat("{0} as {1}", "'0'", columnName.ToString());
                        }
                    }
                    else
                    {
                        sqlText.AppendFormat("{0} as {1}", (string.IsNullOrEmpty(ColumnsMap[columnName]) ? "''" : ColumnsMap[columnName]), columnName.ToString());
                    }
                  
                }

                return sqlText.ToString();
            }
        }

        /// <summary>
        /// Cache behind ColumnsMap, created on first access.
        /// </summary>
        private Dictionary<TreeTableEnum,string> m_tree_columns_map;
    }
}
