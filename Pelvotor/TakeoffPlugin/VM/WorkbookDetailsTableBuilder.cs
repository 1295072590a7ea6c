/*
 * Builds the workbook details grid for the selected takeoff entity by joining its rows with its
 * child rows in one query. RowTypeDefMap links each row type to its child row type and to the
 * child-table column that holds the parent id; GenerateColumnsMap and GetTableGenerationSqlText
 * both read it, and for items in an assembly configuration both skip the step level and go
 * straight to step resources. Step-resource rows get derived columns (resource breakdown, resource
 * name, item name and a combined name) that are filled in code after the query. The change
 * handlers then keep those derived columns and the FullBS breakdown column in step with resource,
 * item and group edits.
 */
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
    internal class WorkbookDetailsTableBuilder : WorkbookGridTableBuilder
    {
        /// <summary>
        /// Only StepResource adds anything here; any other table name leaves the maps untouched. It
        /// adds two fixed display columns (full breakdown and resource name) and four field entries
        /// whose query expression is a quoted literal rather than a database column, so their
        /// values come from UpdateInheritedFixedColumnData, not from the query.
        /// </summary>
        protected override void GetInheritFixedColumns(LcTkTableEnum tableName)
        {
            if (tableName == LcTkTableEnum.StepResource)
            {
                AddDisplayColumn(ExtensionField.FullBS.ToString(), TableBuilder.DocTakeoff.Resources.RBS.DisplayName, LcTkTableEnum.StepResource, ColumnTypeEnum.FixedColumn);
                AddDisplayColumn(TableBuilder.DocTakeoff.Resources.Name.Name, TableBuilder.DocTakeoff.Resources.Name.DisplayName, LcTkTableEnum.StepResource, ColumnTypeEnum.FixedColumn);

                // The field name "<RBS column>_<suffix>" must match the config column that
                // UpdateInheritedFixedColumnData writes the breakdown into. The write target is
                // the RBS column of the resources table.
                var configColumnName = TableBuilder.DocTakeoff.Resources.RBS.Name + "_" + ConfigColumnSuffix.Value;
                var fieldName = string.Format("'{0}'", string.Empty);
                var targetTable = LcTkTableEnum.eRESOURCES;
                var targetFiled = TableBuilder.DocTakeoff.Resources.RBS.Name;
                AddFiledInfo(new RowTypeField
                {
                    DbQueryFieldName = fieldName,
                    DbWriteFieldName = targetFiled,
                    DbWriteTable = targetTable,
                    FieldName = configColumnName,
                    ColumnName = TableBuilder.DocTakeoff.Resources.RBS.Name,
                    RowType = LcTkTableEnum.StepResource,
                    FieldType = null
                });
                // Same pattern for the resource Name column; UpdateInheritedFixedColumnData and
                // the item branch of UpdateTableRow write the combined "resource (item)" name into
                // this column.
                configColumnName = TableBuilder.DocTakeoff.Resources.Name.Name + "_" + ConfigColumnSuffix.Value;
                fieldName = string.Format("'{0}'", string.Empty); targetTable = LcTkTableEnum.eRESOURCES;
                targetFiled = TableBuilder.DocTakeoff.Resources.Name.Name;
                AddFiledInfo(new RowTypeField
                {
                    DbQueryFieldName = fieldName,
                    DbWriteFieldName = targetFiled,
                    DbWriteTable = targetTable,
                    FieldName = configColumnName,
                    ColumnName = TableBuilder.DocTakeoff.Resources.Name.Name,
                    RowType = LcTkTableEnum.StepResource,
                    FieldType = null
                });

                fieldName = string.Format("'{0}'", string.Empty);
                // The two extension fields have an INVALID write table and no write field, so they
                // only hold the raw resource name and item name that are later recombined into the
                // Name column.
                AddFiledInfo(new RowTypeField
                {
                    DbQueryFieldName = fieldName,
                    DbWriteFieldName = null,
                    DbWriteTable = LcTkTableEnum.INVALID,
                    FieldName = ExtensionField.StepResource_ResourceName.ToString(),
                    ColumnName = ExtensionField.StepResource_ResourceName.ToString(),
                    RowType = LcTkTableEnum.StepResource,
                    FieldType = null
                });

                fieldName = string.Format("'{0}'", string.Empty);
                AddFiledInfo(new RowTypeField
                {
                    DbQueryFieldName = fieldName,
                    DbWriteFieldName = null,
                    DbWriteTable = LcTkTableEnum.INVALID,
                    FieldName = ExtensionField.StepResource_ItemName.ToString(),
                    ColumnName = ExtensionField.StepResource_ItemName.ToString(),
                    RowType = LcTkTableEnum.StepResource,
                    FieldType = null
                });
            }
        }

        /// <summary>
        /// Runs the base refinement first, then for step-resource rows asks for the inherited
        /// description. Only when the result is Inherit is the description config column
        /// overwritten with the referenced description; otherwise the value loaded by the query
        /// stays.
        /// </summary>
        protected override void RefineDataRowAfterFill(DataRow row, object userData)
        {
            base.RefineDataRowAfterFill(row, userData);
            var rowType = GetRowType(row);

            string refDescription = string.Empty;
            if(rowType == LcTkTableEnum.StepResource)
            {
                // long.Parse throws if RowId is DBNull or not numeric, so every StepResource row
                // must carry a numeric RowId.
                var stepResId = long.Parse(row[TableBuilder.DocTakeoff.StepResources.RowId.Name].ToString());
                var inherittype = CommonUtilities.GetInheritedDescription(stepResId, out refDescription);
                if (inherittype == CommonUtilities.InheritedTypeEnum.Inherit)
                {
                    var descriptionConfigColumnName = TableBuilder.DocTakeoff.StepResources.Description.Name + "_" + ConfigColumnSuffix.Value;
                    row[descriptionConfigColumnName] = refDescription;
                }
            }

        }

        /// <summary>
        /// Does not call the base method: the Hyperlink column is set to 1 only when the parent
        /// entity of the row holds no objects; otherwise the row is left as it is.
        /// </summary>
        protected override void UpdateHyperlinkType(DataRow row)
        {
            var rowType = GetRowType(row);
            bool isParentContainsObjects = TakeoffUtilities.CheckIfParentEntityContainsObjects(row, rowType);
            if (!isParentContainsObjects)
            {
                row[ExtensionField.Hyperlink.ToString()] = 1;
            }
        }

        /// <summary>
        /// Fills the derived step-resource columns in order: breakdown, resource name, item name,
        /// combined name. The item name is found through the step's ItemId, and each early return
        /// leaves the later columns unwritten, so the combined name is set only when both the
        /// resource and item names were found.
        /// </summary>
        protected override void UpdateInheritedFixedColumnData(DataRow row)
        {
            var rowType = GetRowType(row);
            if (rowType == LcTkTableEnum.StepResource)
            {
                //Resource_BS
                var stepResId = long.Parse(row[TableBuilder.DocTakeoff.StepResources.RowId.Name].ToString());
                var configColumnName = TableBuilder.DocTakeoff.Resources.RBS.Name + "_" + ConfigColumnSuffix.Value;
                // The breakdown is computed from the step-resource id and row type and stored in
                // the same "<RBS>_<suffix>" column registered in GetInheritFixedColumns.
                row[configColumnName] = CommonUtilities.GetBS(stepResId, rowType);

                //取得Resource名称
                var resourceName = CommonUtilities.GetStepResourceName(stepResId);
                row[ExtensionField.StepResource_ResourceName.ToString()] = resourceName;


                //取得Item名称
                var stepId = long.Parse(row[TableBuilder.DocTakeoff.StepResources.StepId.Name].ToString());
                long itemId = -1;
                // Returns without touching the item or combined name when the step row has no
                // ItemId that parses as a long.
                if (!long.TryParse(DatabaseUtilities.SelectEntity(LcTkTableEnum.LcTkTableStep, stepId, TableBuilder.DocTakeoff.Steps.ItemId.Name), out itemId))
                {
                    return;
                }
                var itemName = DatabaseUtilities.SelectEntity(LcTkTableEnum.eITEMS, itemId, LcTkUtility.ConfigTableNameColumnName);
                if (itemName == null)
                {
                    return;
                }
                row[ExtensionField.StepResource_ItemName.ToString()] = itemName;


                //合成Item名称
                var name = CombineStepResourceName(itemName, resourceName);
                configColumnName = TableBuilder.DocTakeoff.Resources.Name.Name + "_" + ConfigColumnSuffix.Value;
                row[configColumnName] = name;
            }
        }

        /// <summary>
        /// The resource name comes first and the item name goes in parentheses, the reverse of the
        /// parameter order: item "Slab" and resource "Concrete" give "Concrete (Slab)". A null item
        /// name formats as empty text, giving "Concrete ()".
        /// </summary>
        private string CombineStepResourceName(string itemName, string resourceName)
        {
            var format = "{0} ({1})";
            return string.Format(format, resourceName, itemName);
        }

        /// <summary>
        /// The body is empty, so inserting an entity adds no row to this table.
        /// </summary>
        protected override void InsertTableRow(long entityId, LcTkTableEnum entityType)
        {

        }

        /// <summary>
        /// Acts only when this builder shows a resource and the deleted entity is a step resource;
        /// every other combination returns at once. The loop only checks that a StepResource row
        /// with that RowId exists in the table, and then the base delete is called with the
        /// original arguments.
        /// </summary>
        protected override void DeleteTableRow(long entityId, LcTkTableEnum entityType)
        {
            if (EntityType != LcTkTableEnum.eRESOURCES)
            {
                return;
            }
            // A null table means nothing has been built yet, so there is no row to remove.
            if(entityType == LcTkTableEnum.StepResource && m_table != null) {
                DataRow matchedRow = null;
                foreach (DataRow dr in m_table.Rows)
                {
                    var rowType = GetRowType(dr);
                    if (rowType == LcTkTableEnum.StepResource
                        && entityId == long.Parse(dr[TableBuilder.DocTakeoff.StepResources.RowId.Name].ToString()))
                    {
                        matchedRow = dr;
                        break;
                    }
                }

                if (matchedRow != null)
                {
                    base.DeleteTableRow(entityId, entityType);
                }
            }
        }

        /// <summary>
        /// The base update always runs first. A resource change also refreshes every step-resource
        /// row whose ResourceId equals the resource id, passing that row's own RowId as a
        /// StepResource update. An item change rewrites the item name and combined name on the
        /// step-resource rows whose step belongs to that item.
        /// </summary>
        protected override void UpdateTableRow(long entityId, LcTkTableEnum entityType)
        {
            base.UpdateTableRow(entityId, entityType);

            if (entityType == LcTkTableEnum.eRESOURCES && m_table != null)
            {
                foreach(DataRow dr in m_table.Rows)
                {
                    var rowType = GetRowType(dr);
                    if (rowType == LcTkTableEnum.StepResource
                        && entityId == long.Parse(dr[TableBuilder.DocTakeoff.StepResources.ResourceId.Name].ToString()))
                    {
                        // Despite the variable name, this is the step-resource row id, which is
                        // what the StepResource update expects.
                        var stepId = long.Parse(dr[TableBuilder.DocTakeoff.StepResources.RowId.Name].ToString());
                        base.UpdateTableRow(stepId, LcTkTableEnum.StepResource);
                    }                    
                }
                
            }
            else if (entityType == LcTkTableEnum.eITEMS && m_table != null)
            {
                //找到與更改Item相關的StepId
                HashSet<long> stepIds = new HashSet<long>();
                foreach (DataRow dr in m_table.Rows)
                {
                    var rowType = GetRowType(dr);
                    if (rowType == LcTkTableEnum.StepResource)
                    {
                        var stepId = long.Parse(dr[TableBuilder.DocTakeoff.StepResources.StepId.Name].ToString());
                        stepIds.Add(stepId);
                    }
                }
                if (stepIds.Count > 0)
                {
                    // Returns, as strings, the RowId of each step whose ItemId equals the changed
                    // item's id; each one must parse as a long or long.Parse throws.
                    var ids = DatabaseUtilities.SelectEntity(LcTkTableEnum.LcTkTableStep, TableBuilder.DocTakeoff.Steps.RowId.Name,
                         TableBuilder.DocTakeoff.Steps.ItemId.Name, entityId);
                    HashSet<long> relatedStepIdsWithItem = new HashSet<long>();
                    foreach (var strId in ids)
                    {
                        long id = long.Parse(strId);
                        relatedStepIdsWithItem.Add(id);
                    }

                    // Keeps only steps both shown in the table and owned by the item. For example,
                    // table steps {5, 7} and item steps {7, 9} leave {7}, so only rows with StepId
                    // 7 are rewritten.
                    stepIds.IntersectWith(relatedStepIdsWithItem);
                }
                if (stepIds.Count > 0)
                {
                    // The new item name is read once and applied to every matching row; the
                    // combined name reuses the resource name already stored in the row's extension
                    // column.
                    var itemName = DatabaseUtilities.SelectEntity(LcTkTableEnum.eITEMS, entityId, LcTkUtility.ConfigTableNameColumnName);

                    //變更資料表中Item欄位及Name欄位
                    foreach (DataRow dr in m_table.Rows)
                    {
                        var rowType = GetRowType(dr);
                        if (rowType == LcTkTableEnum.StepResource)
                        {
                            var stepId = long.Parse(dr[TableBuilder.DocTakeoff.StepResources.StepId.Name].ToString());
                            if (stepIds.Contains(stepId))
                            {
                                dr[ExtensionField.StepResource_ItemName.ToString()] = itemName;
                                var name = CombineStepResourceName(itemName, dr[ExtensionField.StepResource_ResourceName.ToString()].ToString());
                                var configColumnName = TableBuilder.DocTakeoff.Resources.Name.Name + "_" + ConfigColumnSuffix.Value;
                                dr[configColumnName] = name;
                            }
                            
                        }
                    }
                }
               

            }
        }
        /// <summary>
        /// After the base handling, a change to the FullBS config column of a group row is pushed
        /// down to the child-type rows. Each child's new breakdown is the group's breakdown list
        /// followed by the child's own RBS (for resources) or WBS (for items) value.
        /// </summary>
        protected override void UpdateTableRowByColumnChanged(DataRow row, string columnName)
        {
            base.UpdateTableRowByColumnChanged(row, columnName);

            // Update child rows in the FullBS column when the BreakDown object in a parent row changes.
            string columnConfigFullBS = ExtensionField.FullBS.ToString() + '_' + ConfigColumnSuffix.Value;
            // Applies to every eRESOURCES row in the table, not only to rows linked to this group.
            // For example, group list ["A", "B"] and resource RBS "C" give ["A", "B", "C"].
            if (GetRowType(row) == LcTkTableEnum.eRESOURCE_GROUPS && columnName == columnConfigFullBS)
            {
                // The cell must hold a BreakdownObject, or the cast throws.
                BreakdownObject refObject = (BreakdownObject)row[columnConfigFullBS];
                foreach (DataRow childRow in m_table.Rows)
                {
                    if (GetRowType(childRow) == LcTkTableEnum.eRESOURCES)
                    {
                        List<string> bsList = new List<string>();
                        bsList.AddRange(refObject.BreakDownStringList);
                        bsList.Add(childRow[TableBuilder.DocTakeoff.Resources.RBS.Name + "_" + ConfigColumnSuffix.Value].ToString());
                        childRow[columnConfigFullBS] = new BreakdownObject(bsList);
                    }
                }
            }

            // Update child rows in the FullBS column from their WBS when the BreakDown object in a parent row changes.
            if (GetRowType(row) == LcTkTableEnum.eITEM_GROUPS && columnName == columnConfigFullBS)
            {
                BreakdownObject refObject = (BreakdownObject)row[columnConfigFullBS];
                foreach (DataRow childRow in m_table.Rows)
                {
                    if (GetRowType(childRow) == LcTkTableEnum.eITEMS)
                    {
                        List<string> bsList = new List<string>();
                        bsList.AddRange(refObject.BreakDownStringList);
                        bsList.Add(childRow[TableBuilder.DocTakeoff.Items.WBS.Name + "_" + ConfigColumnSuffix.Value].ToString());
                        childRow[columnConfigFullBS] = new BreakdownObject(bsList);
                    }
                }
            }
        }
        /// <summary>
        /// The base decides the table, field and id for a write. When the target is the resources
        /// table but the row is a step resource, the id is replaced by that step resource's
        /// ResourceId, so the write goes to the linked resource and not to the step-resource row
        /// id. If the lookup does not parse, the base id is kept.
        /// </summary>
        protected override void GetDatabaseMappingInfo(DataRow row, string fieldName, out LcTkTableEnum table, out string filed, out long? id)
        {
            base.GetDatabaseMappingInfo(row, fieldName, out table, out filed, out id);
            var rowType = GetRowType(row);
            // The ID column must hold a boxed long, or the unboxing cast throws.
            long rowId = (long)row[LcTkUtility.ConfigTableIDColumnName];
            if (table == LcTkTableEnum.eRESOURCES && rowType == LcTkTableEnum.StepResource)
            {
                long resourceId = -1;
                if(long.TryParse(DatabaseUtilities.SelectEntity(rowType, rowId, TableBuilder.DocTakeoff.StepResources.ResourceId.Name), out resourceId))
                {
                    id = resourceId;
                }
            }
        }

        /// <summary>
        /// Rebuilds the column, display and field maps from scratch. If the current table has no
        /// table definition, all three stay empty. The definitions of the table and of its child
        /// (if any) supply fixed, extension and config columns, and AdjustOrderOfDisplayColumns
        /// runs last.
        /// </summary>
        protected override void GenerateColumnsMap()
        {
            m_config_columns_map = new Dictionary<string, ColumnInfo>();
            m_display_columns = new List<DisplayColumnInfo>();
            m_fields_map = new Dictionary<string, FieldInfo>();

            var tableName = GetTableNameSqlText();
            var xmlTableDefExtension = LcTkConfigManager.Instance.GetTableDef(tableName);
            if (xmlTableDefExtension == null)
            {
                return;
            }
            // Throws KeyNotFoundException if the table is not one of the six row types in
            // RowTypeDefMap.
            var rowTypeDef = RowTypeDefMap[tableName];
            var childTableName = rowTypeDef.ChildRowType;
            // In an assembly configuration an item's child becomes StepResource, matching the
            // query in GetTableGenerationSqlText that reads step resources through the item's
            // single step.
            if (rowTypeDef.RowType == LcTkTableEnum.eITEMS)
            {
                //當所選物件為Assembly時，轉換為Step來讀取該欄位的值
                if (TableBuilder.DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.AssemblyData)
                {
                    childTableName = LcTkTableEnum.StepResource;
                }
            }

            LcTkTableDef xmlTableDefProperty = null;
            if (childTableName != LcTkTableEnum.INVALID)
            {
                xmlTableDefProperty = LcTkConfigManager.Instance.GetTableDef(childTableName);
            }

            // Items add the config-defined fixed columns before the inherited ones; every other
            // table adds the inherited ones first. Both orders pass the table and then its child.
            if (tableName == LcTkTableEnum.eITEMS)
            {
                GetAllFixedColumns(xmlTableDefExtension);
                if (xmlTableDefProperty != null)
                {
                    GetAllFixedColumns(xmlTableDefProperty);
                }
                GetInheritFixedColumns(tableName);
                if (childTableName != LcTkTableEnum.INVALID)
                {
                    GetInheritFixedColumns(childTableName);
                }
            }
            else
            {
                GetInheritFixedColumns(tableName);
                if (childTableName != LcTkTableEnum.INVALID)
                {
                    GetInheritFixedColumns(childTableName);
                }
                GetAllFixedColumns(xmlTableDefExtension);
                if (xmlTableDefProperty != null)
                {
                    GetAllFixedColumns(xmlTableDefProperty);
                }
            }

            //Extenstion欄位與Property欄位不採用繼承關係，取得所有可用欄位
            GetExtensionColumns(xmlTableDefExtension);
            if (xmlTableDefProperty != null)
            {
                GetExtensionColumns(xmlTableDefProperty);
            }

            //取得Config檔欄位
            GetAllConfigColumns(xmlTableDefExtension);
            if (xmlTableDefProperty != null)
            {
                GetAllConfigColumns(xmlTableDefProperty);
            }

            //最後再整理DisplayColumns的顯示順序
            AdjustOrderOfDisplayColumns();
        }

        /// <summary>
        /// Without a valid entity type, entity id and table, the method returns the text of
        /// DBNull.Value instead of a query. Otherwise the base query is extended with " union all
        /// Select &lt;child columns&gt; From &lt;child table&gt; Where &lt;relation column&gt; =
        /// &lt;id&gt;". For item group 12 the clause is "Where &lt;Items.Parent&gt; = 12".
        /// </summary>
        protected override string GetTableGenerationSqlText()
        {
            if (EntityType == LcTkTableEnum.INVALID || (EntityId == null) || GetTableNameSqlText() == LcTkTableEnum.INVALID)
            {
                return DBNull.Value.ToString();
            }

            StringBuilder sqlText = new StringBuilder();
            sqlText.Append(base.GetTableGenerationSqlText());
            // Uses the entity type as the key, while GenerateColumnsMap uses GetTableNameSqlText;
            // both must resolve to a key of RowTypeDefMap.
            var rowTypeDef = RowTypeDefMap[EntityType];
            if (rowTypeDef.ChildRowType != LcTkTableEnum.INVALID)
            {
                long id = (long)EntityId;
                var childTableName = rowTypeDef.ChildRowType;
                var tableName = rowTypeDef.RowType;
                var relationColumnName = rowTypeDef.RelationColumnName;
                if (tableName == LcTkTableEnum.eITEMS)
                {
                    //當所選物件為Assembly時，轉換為Step來讀取該欄位的值
                    if (TableBuilder.DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.AssemblyData)
                    {
                        // Calculate step id
                        var stepIds = DatabaseUtilities.SelectEntity(LcTkTableEnum.LcTkTableStep, LcTkUtility.ConfigTableIDColumnName,
                            TableBuilder.DocTakeoff.Steps.ItemId.Name, EntityId);
                        // Should one step exist in Assembly configuration
                        if (stepIds.Count != 1)
                        {
                            return sqlText.ToString();
                        }
                        long.TryParse(stepIds[0], out id);

                        childTableName = LcTkTableEnum.StepResource;
                        relationColumnName = RowTypeDefMap[LcTkTableEnum.LcTkTableStep].RelationColumnName;
                    }
                }


                sqlText.Append(" union all ");
                sqlText.Append(" Select ");
                sqlText.Append(GetColumnsSqlText(childTableName));

                sqlText.Append(" From ");
                sqlText.Append($"{TableBuilder.DocTakeoff.ConvertTableEnumToDBTableName(childTableName)}");

                sqlText.Append(" Where ");
                // The id is written into the SQL as a plain integer and is not passed as a
                // parameter.
                sqlText.Append(string.Format("{0} = {1}", relationColumnName, id.ToString()));
            }
            return sqlText.ToString();
        }

        /// <summary>
        /// Cached map of row types; RowTypeDefMap fills it on first access.
        /// </summary>
        private Dictionary<LcTkTableEnum, RowTypeDef> m_row_type_def_map;
        /// <summary>
        /// Defines two chains: item group, item, step, step resource; and resource group, resource,
        /// step resource. The relation column is the column in the child table that holds the
        /// parent's id; for example Items.Parent links items to their item group.
        /// </summary>
        private Dictionary<LcTkTableEnum, RowTypeDef> RowTypeDefMap
        {
            get
            {
                if (m_row_type_def_map == null)
                {
                    m_row_type_def_map = new Dictionary<LcTkTableEnum, RowTypeDef>();
                    m_row_type_def_map[LcTkTableEnum.eITEM_GROUPS] = 
                        new RowTypeDef(LcTkTableEnum.eITEM_GROUPS,
                        LcTkTableEnum.eITEMS, TableBuilder.DocTakeoff.Items.Parent.Name);
                    m_row_type_def_map[LcTkTableEnum.eITEMS] = 
                        new RowTypeDef(LcTkTableEnum.eITEMS,
                        LcTkTableEnum.LcTkTableStep, TableBuilder.DocTakeoff.Steps.ItemId.Name);
                    m_row_type_def_map[LcTkTableEnum.LcTkTableStep] = 
                        new RowTypeDef(LcTkTableEnum.LcTkTableStep,
                        LcTkTableEnum.StepResource, TableBuilder.DocTakeoff.StepResources.StepId.Name);
                    // StepResource is the leaf: INVALID as its child means neither method adds
                    // child columns or a union for it.
                    m_row_type_def_map[LcTkTableEnum.StepResource] = 
                        new RowTypeDef(LcTkTableEnum.StepResource,
                        LcTkTableEnum.INVALID, string.Empty);
                    m_row_type_def_map[LcTkTableEnum.eRESOURCE_GROUPS] = 
                        new RowTypeDef(LcTkTableEnum.eRESOURCE_GROUPS,
                        LcTkTableEnum.eRESOURCES, TableBuilder.DocTakeoff.Resources.Parent.Name);
                    m_row_type_def_map[LcTkTableEnum.eRESOURCES] = 
                        new RowTypeDef(LcTkTableEnum.eRESOURCES,
                        LcTkTableEnum.StepResource, TableBuilder.DocTakeoff.StepResources.ResourceId.Name);
                }
                return m_row_type_def_map;
            }
        }

        /// <summary>
        /// Plain record of one parent-to-child link: the row type, the child row type and the
        /// child-table column holding the parent id.
        /// </summary>
        private class RowTypeDef
        {
            public RowTypeDef(LcTkTableEnum rowType, LcTkTableEnum childRowType, string relationColumnName)
            {
                RowType = rowType;
                ChildRowType = childRowType;
                RelationColumnName = relationColumnName;
            }
            public LcTkTableEnum RowType { get; set; }
            public LcTkTableEnum ChildRowType { get; set; }
            public string RelationColumnName { get; set; }
        }
    }
}
