/*
 * Builds and keeps current the data table behind a workbook grid whose rows are takeoff objects,
 * object steps or object resources that belong to one selected entity. InnerFillTableData selects
 * the matching ids through nested IN subqueries, loads all rows in one query into a scratch table
 * and copies each into a per-table row cache. From the cache each row goes into m_table, where its
 * cell objects are built. Each row is refined on the way with its full breakdown path, the active
 * sheet id and, for resources, the resource name. Insert, update and delete notifications first
 * evict the cached row, then reload only rows whose reference chain reaches EntityId.
 * OnTableSchemaChanged must run before a fill, because the cache and scratch tables are created
 * there.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Text;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{

    


    internal class WorkbookObjectsTableBuilder : WorkbookGridTableBuilder
    {
        #region Fields

        /// <summary>
        /// Row count at which CleanCacheTable starts trimming a cache table. The constructor lowers
        /// it to 40000 in a 32-bit process.
        /// </summary>
        private int MAX_OBJECT_CACHE = 100000;

        /// <summary>
        /// Cache of object rows, looked up with Rows.Find on the key (table name, row id). It is
        /// created with m_object_table_clone in OnTableSchemaChanged and trimmed by
        /// CleanCacheTable.
        /// </summary>
        private volatile DataTable m_object_table;
        /// <summary>
        /// Empty scratch table with the same schema, handed out by GetTempTable and cleared before
        /// each reuse.
        /// </summary>
        private DataTable m_object_table_clone;

        /// <summary>
        /// Cache of object-step rows, kept the same way as m_object_table.
        /// </summary>
        private volatile DataTable m_object_step_table;
        private DataTable m_object_step_table_clone;

        /// <summary>
        /// Cache of object-resource rows, kept the same way as m_object_table.
        /// </summary>
        private volatile DataTable m_object_resource_table;
        private DataTable m_object_resource_table_clone;

        /// <summary>
        /// Set by InsertSingleRow when a row was added with accept = true.
        /// AfterInsertSingleRowFromDatabaseChanges commits those rows with one AcceptChanges and
        /// clears it.
        /// </summary>
        private bool m_table_need_accept_change;

        /// <summary>
        /// Lookup units registered with DBCache in the constructor. Each wraps one of the static
        /// loaders below and is queried with Select(key).
        /// </summary>
        private DatabaseCacheUnit m_GetResourceNameWithStepResourceId;
        private DatabaseCacheUnit m_GetItemFullBsForStepResource;
        private DatabaseCacheUnit m_GetItemFullBsForStep;
        private DatabaseCacheUnit m_GetItemFullBsForItem;

        /// <summary>
        /// Text form of the active sheet's row id, written into every refined row.
        /// RefineActiveSheetId replaces it when the sheet changes.
        /// </summary>
        private string m_current_sheet_id;
        #endregion

        #region Constructors

        public WorkbookObjectsTableBuilder():
            base()
        {
            // Reading CurrentSheetId can add the active sheet to DocTakeoff.SheetIds, so building
            // this object may write a sheet record.
            m_current_sheet_id = CurrentSheetId.ToString();
            m_GetResourceNameWithStepResourceId = DBCache.RegistCacheUnit("GetResourceNameWithStepResourceId", GetResourceNameWithStepResourceId);
            m_GetItemFullBsForStepResource = DBCache.RegistCacheUnit("GetItemFullBsForStepResource", GetItemFullBsForStepResource);
            m_GetItemFullBsForStep = DBCache.RegistCacheUnit("GetItemFullBsForStep", GetItemFullBsForStep);
            m_GetItemFullBsForItem = DBCache.RegistCacheUnit("GetItemFullBsForItem", GetItemFullBsForItem);

            // A 32-bit process gets a lower cap, so fewer cached rows are held in memory.
            if (!Environment.Is64BitProcess)
                MAX_OBJECT_CACHE = 40000;
        }

        #endregion

        #region Abstract method implements

        /// <summary>
        /// Returns the table whose rows the grid shows: EntityType is mapped through
        /// TableDisplayRelationMap, and INVALID stays INVALID. Many methods below branch on this
        /// result.
        /// </summary>
        public override LcTkTableEnum GetTableNameSqlText()
        {
            return (EntityType != LcTkTableEnum.INVALID)
                ? CommonUtilities.TableDisplayRelationMap[EntityType]
                : LcTkTableEnum.INVALID;
        }

        /// <summary>
        /// Maps prepared for one batch of rows: grid row id to parent item id, and item id to that
        /// item's prefix breakdown path. Rows that share an item then share one breakdown lookup.
        /// </summary>
        public class PreRefineDataRowsUserData
        {
            private Dictionary<long, long> m_row_id_to_itemid_map;
            private Dictionary<long, List<string>> m_itemid_to_prefixBSpath_map;

            public PreRefineDataRowsUserData(Dictionary<long, long> row_to_itemid_map, Dictionary<long, List<string>> itemid_to_prefixBSpath_map)
            {
                m_row_id_to_itemid_map = row_to_itemid_map;
                m_itemid_to_prefixBSpath_map = itemid_to_prefixBSpath_map;
            }

            public Dictionary<long, long> RowtoItemIDMap { get { return m_row_id_to_itemid_map; } }

            public Dictionary<long, List<string>> ItemIDtoPrefixBSPathMap { get { return m_itemid_to_prefixBSpath_map; } }

            /// <summary>
            /// Two-step lookup from row id to item id to path. Returns null if either map lacks the
            /// key, and PostUpdateFullBS then falls back to the base breakdown.
            /// </summary>
            public List<string> FindPrefixBSPath(long rowId)
            {
                List<string> val = null;

                if (m_row_id_to_itemid_map.ContainsKey(rowId))
                {
                    var id = m_row_id_to_itemid_map[rowId];
                    if (ItemIDtoPrefixBSPathMap.ContainsKey(id))
                    {
                        val = ItemIDtoPrefixBSPathMap[id];
                    }
                }

                return val;
            }
        }

        /// <summary>
        /// Prepares the maps for a batch of rows, or returns null for an empty batch or when any
        /// row's parent item can't be resolved. Callers then compute each row's breakdown on its
        /// own.
        /// </summary>
        protected override object PreRefineDataRows(DataRowCollection rows)
        {
            if (rows == null || rows.Count < 1 || rows[0] == null)
                return null;

            Dictionary<long, long> row_to_itemid_map = new Dictionary<long, long>();

            // Outside item groups, every row in the batch takes the parent item of the first row,
            // which is resolved only once.
            long? itemid = GetParentItemID(rows[0]);

            foreach (DataRow row in rows)
            {
                // Rows of an item-group entity can lie under different items, so each row's parent
                // item is resolved again.
                if (EntityType == LcTkTableEnum.eITEM_GROUPS)
                    itemid = GetParentItemID(row);

                if (!itemid.HasValue)
                    return null;

                // Dictionary.Add throws ArgumentException if a row id occurs twice in the batch.
                row_to_itemid_map.Add(long.Parse(row[DocTakeoff.Objects.RowId.Name].ToString()), itemid.Value);
            }

            // Find the prefix BSpath for itemids.
            Dictionary<long, List<string>> itemid_to_prefixBSpath_map = new Dictionary<long, List<string>>();

            // Each distinct item costs one breakdown query. For example, three rows all under item
            // 7 give the row map {r1:7, r2:7, r3:7} and a path map with the single entry 7.
            foreach (var mapping in row_to_itemid_map)
            {
                if (!itemid_to_prefixBSpath_map.ContainsKey(mapping.Value))
                {
                    List<string> prefixBSPath = CommonUtilities.GetBreakdownStringList(LcTkTableEnum.eITEMS, mapping.Value); ;
                    itemid_to_prefixBSpath_map.Add(mapping.Value, prefixBSPath);
                }
            }

            return new PreRefineDataRowsUserData(row_to_itemid_map, itemid_to_prefixBSpath_map);
        }

        /// <summary>
        /// Finds the item that owns a row's object. Object rows read their Parent column directly.
        /// Step rows go from ObjectId to the object's Parent. Resource rows go from object step to
        /// object to Parent. Returns null when a lookup or parse fails, and -1 for any other grid
        /// table.
        /// </summary>
        private long? GetParentItemID(DataRow row)
        {
            LcTkTableEnum entityTable = GetTableNameSqlText();

            long parentId = -1;

            if (entityTable == LcTkTableEnum.eOBJECTS)
            {
                parentId = long.Parse(row[DocTakeoff.Objects.Parent.Name].ToString());
            }
            else if (entityTable == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
            {
                long stepId = long.Parse(row[DocTakeoff.ObjectResources.ObjectStepId.Name].ToString());

                // Get Object Id First.
                long? objectId = CommonUtilities.GetObjectId(LcTkTableEnum.LCTKTABLE_OBJECT_STEP, stepId);
                if (!objectId.HasValue)
                    return null;

                if (!long.TryParse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, objectId.Value, DocTakeoff.Objects.Parent.Name), out parentId))
                    return null;
            }
            else if (entityTable == LcTkTableEnum.LCTKTABLE_OBJECT_STEP)
            {
                long objectId = long.Parse(row[DocTakeoff.ObjectSteps.ObjectId.Name].ToString());
                if (!long.TryParse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, objectId, DocTakeoff.Objects.Parent.Name), out parentId))
                    return null;
            }

            return parentId;
        }

        /// <summary>
        /// Id-based form of the lookup above. GetObjectId maps the grid row id to its object, whose
        /// Parent column is then read. Returns null on any failed step.
        /// </summary>
        private long? GetParentItemID(long id)
        {
            LcTkTableEnum entityTable = GetTableNameSqlText();

            long? objectId = CommonUtilities.GetObjectId(entityTable, id);
            if (!objectId.HasValue)
                return null;

            long parentId = -1;
            if (!long.TryParse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, objectId.Value, DocTakeoff.Objects.Parent.Name), out parentId))
                return null;

            return parentId;
        }

        /// <summary>
        /// Left empty so the base class computes no breakdown during the fill. PostUpdateFullBS
        /// does it afterwards, when the row's WBS value has been copied in.
        /// </summary>
        protected override void UpdateFullBS(DataRow row, object userData)
        {
            // Do Nothing
        }
        /// <summary>
        /// Sets the full breakdown cell of a row. It uses the batch maps when given, and otherwise
        /// the DBCache unit that matches the grid table, keyed by the row's parent column value.
        /// That value is a step resource id, step id or item id, matching what each loader expects.
        /// </summary>
        protected void PostUpdateFullBS(DataRow row, object userData)
        {
            PreRefineDataRowsUserData preRefineUserData = userData as PreRefineDataRowsUserData;

            List<string> prefixBSpath = null;
            if (preRefineUserData == null)
            {
                var tableName = GetTableNameSqlText();
                var targetId = GetParentIdFromDataRow(row, GetParentColumnName());

                if (tableName == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
                {
                    prefixBSpath = (List<string>)m_GetItemFullBsForStepResource.Select(targetId);
                }
                else if (tableName == LcTkTableEnum.LCTKTABLE_OBJECT_STEP)
                {
                    prefixBSpath = (List<string>)m_GetItemFullBsForStep.Select(targetId);
                }
                else if (tableName == LcTkTableEnum.eOBJECTS)
                {
                    prefixBSpath = (List<string>)m_GetItemFullBsForItem.Select(targetId);
                }
            }
            else
            {
                prefixBSpath = preRefineUserData.FindPrefixBSPath(long.Parse(row[DocTakeoff.Objects.RowId.Name].ToString()));
            }

            var wbs = row[DocTakeoff.Objects.WBS.Name + "_" + ConfigColumnSuffixStrings[0]].ToString();
            // Without a prefix path or a WBS value there is nothing to combine, so the base
            // breakdown logic fills the column instead.
            if (prefixBSpath == null || prefixBSpath.Count == 0 || string.IsNullOrEmpty(wbs))
            {
                base.UpdateFullBS(row, null);
                return;
            }

            string fullBsColumnName = ExtensionField.FullBS.ToString() + "_" + ConfigColumnSuffixStrings[0];
            // The cell joins the item's breakdown path with the object's own WBS value.
            row[fullBsColumnName] = new BreakdownObject(prefixBSpath, wbs);
        }

        /// <summary>
        /// Resolves a step resource to its step's item with one nested query, then returns that
        /// item's breakdown list. For example, step resource 12 with step 5, whose item is 3, gives
        /// the breakdown of item 3.
        /// </summary>
        private static List<String> GetItemFullBsForStepResource(Object stepresourceId)
        {
            string selectStepQuery = string.Format("Select {0} from {1} where {2} = (select {3} from {4} where {5} = {6})",
                DocTakeoff.Steps.ItemId.Name,
                DocTakeoff.Steps.DbTableName,
                DocTakeoff.Steps.RowId.Name,
                DocTakeoff.StepResources.StepId.Name,
                DocTakeoff.StepResources.DbTableName,
                DocTakeoff.StepResources.RowId.Name,
                stepresourceId);

            // step_id ends up holding the item id read last. When the query returns no rows it
            // stays -1, and -1 is passed on to GetBreakdownStringList.
            IEnumerable<long> steps = DataReaderHelper.Select<long>(DocTakeoff.Database.Value, selectStepQuery);

            long step_id = -1;
            foreach (long sid in steps)
            {
                step_id = sid;
            }

            return CommonUtilities.GetBreakdownStringList(LcTkTableEnum.eITEMS, step_id);
        }
        /// <summary>
        /// Same as above, starting from a step id: it reads the step's item id and returns that
        /// item's breakdown list.
        /// </summary>
        private static List<String> GetItemFullBsForStep(Object stepid)
        {
            string selectStepQuery = string.Format("Select {0} from {1} where {2} = {3}",
                DocTakeoff.Steps.ItemId.Name,
                DocTakeoff.Steps.DbTableName,
                DocTakeoff.Steps.RowId.Name,
                stepid);

            IEnumerable<long> steps = DataReaderHelper.Select<long>(DocTakeoff.Database.Value, selectStepQuery);

            long step_id = -1;
            foreach (long sid in steps)
            {
                step_id = sid;
            }

            return CommonUtilities.GetBreakdownStringList(LcTkTableEnum.eITEMS, step_id);
        }
        /// <summary>
        /// The key is unboxed with (long), so it must be a boxed long; any other boxed type throws
        /// InvalidCastException.
        /// </summary>
        private static List<String> GetItemFullBsForItem(Object itemId)
        {
            return CommonUtilities.GetBreakdownStringList(LcTkTableEnum.eITEMS, (long)itemId);
        }

        /// <summary>
        /// Stamps the row with the current sheet row id, in the extension column at index 4.
        /// </summary>
        protected void PostUpdateCurrentActiveSheetId(DataRow row)
        {
            row[ExtensionFieldStrings[4]] = m_current_sheet_id;
        }

        /// <summary>
        /// Only object-resource rows get a resource name. It is looked up through the DBCache unit
        /// by the row's step resource id.
        /// </summary>
        protected void PostUpdateObjectResourceName(DataRow row)
        {
            LcTkTableEnum rowtype = GetRowType(row);
            if (rowtype == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
            {
                long stepresourceId = long.Parse(row[LcTkUtility.ObjectResourceTableStepResourceIDColumnName].ToString());

                string resourcename = (string)m_GetResourceNameWithStepResourceId.Select(stepresourceId);

                row[ExtensionFieldStrings[8]] = resourcename;
            }
        }

        /// <summary>
        /// Builds a WHERE fragment of the form "&lt;reference column&gt; In ( &lt;ids&gt; )". The
        /// ids are the target entity id itself, or a nested subquery when the grid table sits lower
        /// in the hierarchy. Returns an empty string for entity types that have no reference table.
        /// </summary>
        protected override string GetConditionSqlText(long entityId, LcTkTableEnum entityType)
        {
            StringBuilder condition_Text = new StringBuilder();

            LcTkTableEnum baseTable = GetValidObjectReferenceTable(entityType);
            if (baseTable == LcTkTableEnum.INVALID)
                return string.Empty;

            condition_Text.Append(LcTkTableUtility.GetReferenceColumnName(baseTable, GetTableNameSqlText()));
            condition_Text.Append(" In (");
            condition_Text.Append(GetIdsByHierarchyReferenceSqlText(baseTable, entityType, entityId));
            condition_Text.Append(" )");

            return condition_Text.ToString();
        }

        /// <summary>
        /// Registers fixed columns on step and resource grids that show values of the owning
        /// object. Most are queried as literal placeholders ('' , null, 0) and filled per row in
        /// UpdateInheritedFixedColumnData. Only the WBS value field has a write target, the
        /// object's WBS column.
        /// </summary>
        protected override void GetInheritFixedColumns(LcTkTableEnum tableName)
        {
            if (tableName == LcTkTableEnum.LCTKTABLE_OBJECT_STEP || tableName == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
            {

                string columnName = ExtensionField.FullBS.ToString();

                AddDisplayColumn(columnName, DocTakeoff.Objects.WBS.DisplayName, tableName, ColumnTypeEnum.FixedColumn);

                // The FullBS display column is backed by the object's WBS value, so an edit to it
                // is written to eOBJECTS.
                RowTypeField field = new RowTypeField
                {
                    DbQueryFieldName = string.Format("'{0}'", string.Empty),
                    DbWriteFieldName = DocTakeoff.Objects.WBS.Name,
                    DbWriteTable = LcTkTableEnum.eOBJECTS,
                    FieldName = DocTakeoff.Objects.WBS.Name + "_" + ConfigColumnSuffix.Value,
                    ColumnName = DocTakeoff.Objects.WBS.Name,
                    RowType = tableName,
                    FieldType = null
                };

                AddFiledInfo(field);
            }

            if (tableName == LcTkTableEnum.LCTKTABLE_OBJECT_STEP || tableName == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
            {

                TakeoffColumnDefinition commentColumn = DocTakeoff.Objects.Comment;
                AddDisplayColumn(commentColumn.Name, commentColumn.DisplayName, tableName, ColumnTypeEnum.FixedColumn);

                // Comment data comes in two fields: the raw comment blob (queried as null) and an
                // int count (queried as 0). UpdateInheritedFixedColumnData fills both.
                RowTypeField byteField = new RowTypeField
                {
                    DbQueryFieldName = " null ",
                    DbWriteFieldName = null,
                    DbWriteTable = LcTkTableEnum.INVALID,
                    FieldName = commentColumn.Name + "_" + ConfigColumnSuffix.CommentByteValue,
                    ColumnName = commentColumn.Name,
                    RowType = tableName,
                    FieldType = typeof(Object)
                };
                AddFiledInfo(byteField);

                RowTypeField numField = new RowTypeField
                {

                    DbQueryFieldName = " 0 ",
                    DbWriteFieldName = null,
                    DbWriteTable = LcTkTableEnum.INVALID,
                    FieldName = commentColumn.Name + "_" + ConfigColumnSuffix.Value,
                    ColumnName = commentColumn.Name,
                    RowType = tableName,
                    FieldType = typeof(int)
                };
                AddFiledInfo(numField);
            }

            if (tableName == LcTkTableEnum.LCTKTABLE_OBJECT_STEP || tableName == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
            {
                // Viewpoint image, viewpoint id, sheet id and model item id are read-only here.
                // DbWriteTable is INVALID, so nothing is written back.
                string imageColumnName = ExtensionField.SavedViewpointImage.ToString();
                AddDisplayColumn(imageColumnName, DocTakeoff.Objects.SavedViewpointId.DisplayName, tableName, ColumnTypeEnum.FixedColumn);

                {
                    RowTypeField field = new RowTypeField
                    {
                        DbQueryFieldName = string.Format("'{0}'", string.Empty),
                        DbWriteFieldName = null,
                        DbWriteTable = LcTkTableEnum.INVALID,
                        FieldName = ExtensionField.SavedViewpointImage.ToString() + "_" + ConfigColumnSuffix.Value,
                        ColumnName = ExtensionField.SavedViewpointImage.ToString(),
                        RowType = tableName,
                        FieldType = null
                    };

                    AddFiledInfo(field);
                }


                {
                    RowTypeField field = new RowTypeField
                    {
                        DbQueryFieldName = string.Format("'{0}'", string.Empty),
                        DbWriteFieldName = null,
                        DbWriteTable = LcTkTableEnum.INVALID,
                        FieldName = DocTakeoff.Objects.SavedViewpointId.Name,
                        ColumnName = DocTakeoff.Objects.SavedViewpointId.Name,
                        RowType = tableName,
                        FieldType = null
                    };

                    AddFiledInfo(field);
                }

                {
                    RowTypeField field = new RowTypeField
                    {
                        DbQueryFieldName = string.Format("'{0}'", string.Empty),
                        DbWriteFieldName = null,
                        DbWriteTable = LcTkTableEnum.INVALID,
                        FieldName = DocTakeoff.Objects.SheetId.Name,
                        ColumnName = DocTakeoff.Objects.SheetId.Name,
                        RowType = tableName,
                        FieldType = null
                    };

                    AddFiledInfo(field);
                }

                {
                    RowTypeField field = new RowTypeField
                    {
                        DbQueryFieldName = string.Format("'{0}'", string.Empty),
                        DbWriteFieldName = null,
                        DbWriteTable = LcTkTableEnum.INVALID,
                        FieldName = DocTakeoff.Objects.ModelItemId.Name,
                        ColumnName = DocTakeoff.Objects.ModelItemId.Name,
                        RowType = tableName,
                        FieldType = null
                    };

                    AddFiledInfo(field);
                }
            }

            // Placeholder for the resource name, which PostUpdateObjectResourceName fills.
            if (tableName == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
            {
                RowTypeField field = new RowTypeField
                {
                    DbQueryFieldName = string.Format("'{0}'", string.Empty),
                    DbWriteFieldName = null,
                    DbWriteTable = LcTkTableEnum.INVALID,
                    FieldName = ExtensionField.ObjectResource_ResourceName.ToString(),
                    ColumnName = ExtensionField.ObjectResource_ResourceName.ToString(),
                    RowType = LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE,
                    FieldType = null
                };

                AddFiledInfo(field);
            }
        }

        /// <summary>
        /// After the base update, step and resource rows copy WBS, sheet, viewpoint, model item and
        /// comment data from their owning object row in one query keyed by that object's id.
        /// </summary>
        protected override void UpdateInheritedFixedColumnData(DataRow row)
        {
            base.UpdateInheritedFixedColumnData(row);

            LcTkTableEnum tableType = GetTableNameSqlText();
            LcTkTableEnum rowtype = GetRowType(row);

            if (tableType == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE || tableType == LcTkTableEnum.LCTKTABLE_OBJECT_STEP)
            {
                long stepId = -1;
                // Despite its name, stepId holds an object id. Step rows read it from their
                // object-id column, and resource rows resolve it from their object step.
                if (rowtype == LcTkTableEnum.LCTKTABLE_OBJECT_STEP)
                {
                    stepId = long.Parse(row[LcTkUtility.ObjectStepTableObjectIDColumnName].ToString());
                }
                else if (rowtype == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
                {
                    // The nullable cast throws InvalidOperationException if the object step has no
                    // object.
                    stepId = (long)CommonUtilities.GetObjectId(LcTkTableEnum.LCTKTABLE_OBJECT_STEP, long.Parse(row[LcTkUtility.ObjectResourceTableObjectStepIDColumnName].ToString()));
                }

                IEnumerable<DataReaderRef> entities = DataReaderHelper.Select(DocTakeoff.Database.Value,
                        string.Format("SELECT {0},{1},{2},{3},{4} FROM {5} WHERE {6} = {7}",
                        DocTakeoff.Objects.WBS.Name,
                        DocTakeoff.Objects.SheetId.Name,
                        DocTakeoff.Objects.SavedViewpointId.Name,
                        DocTakeoff.Objects.ModelItemId.Name,
                        DocTakeoff.Objects.Comment.Name,
                        DocTakeoff.Objects.DbTableName,
                        DocTakeoff.Objects.RowId.Name,
                        stepId));

                foreach (DataReaderRef entity in entities)
                {
                    row[DocTakeoff.Objects.WBS.Name + "_" + ConfigColumnSuffixStrings[0]] = entity[DocTakeoff.Objects.WBS.Name].ToString();
                    row[DocTakeoff.Objects.SheetId.Name] = entity[DocTakeoff.Objects.SheetId.Name].ToString();


                    // Guid columns are copied only when set, so a DBNull source leaves the row's
                    // existing value unchanged.
                    if (!(entity[DocTakeoff.Objects.SavedViewpointId.Name] is DBNull))
                        row[DocTakeoff.Objects.SavedViewpointId.Name] = (Guid)entity[DocTakeoff.Objects.SavedViewpointId.Name];

                    if (!(entity[DocTakeoff.Objects.ModelItemId.Name] is DBNull))
                        row[DocTakeoff.Objects.ModelItemId.Name] = (Guid)entity[DocTakeoff.Objects.ModelItemId.Name];
                    else if (!DatabaseUtilities.IsTableContainsValue(LcTkTableEnum.Markup, LcTkUtility.MarkupTableObjectIdColumnName, stepId))
                        row[ExtensionField.Hyperlink.ToString()] = 1;

                    if (!(entity[DocTakeoff.Objects.Comment.Name] is DBNull))
                    {
                        // The raw blob is kept in one suffixed column and the number of decoded
                        // comments in another. A non-byte[] value counts as zero comments.
                        row[DocTakeoff.Objects.Comment.Name + "_" + ConfigColumnSuffixStrings[12]] = entity[DocTakeoff.Objects.Comment.Name];
                        byte[] blobComment = entity[DocTakeoff.Objects.Comment.Name] as byte[];
                        int commentCount = 0;
                        if (blobComment != null)
                        {
                            CommentCollection comments = new CommentCollection();
                            TakeoffCommentUtility.DeserializeComment(blobComment, comments);
                            commentCount = comments.Count;
                        }
                        row[DocTakeoff.Objects.Comment.Name + "_" + ConfigColumnSuffixStrings[0]] = commentCount;
                    }
                    else
                        row[DocTakeoff.Objects.Comment.Name] = DBNull.Value;
                }
            }

        }

        /// <summary>
        /// Builds cell objects on a row of m_table. InsertSingleRow calls it after the copy, so
        /// cache rows never get cell objects.
        /// </summary>
        protected virtual void PostFillCellObjectColumn(DataRow row)
        {
            base.FillCellObjectColumn(row);
        }

        /// <summary>
        /// Left empty so cell objects are not built on cache or scratch rows during refinement.
        /// </summary>
        protected override void FillCellObjectColumn(DataRow row)
        {
        }

        /// <summary>
        /// For step and resource grids, copies each input variable's display value, units,
        /// calculated original value and original units into suffixed columns. Object grids rely on
        /// the base behaviour alone.
        /// </summary>
        protected override void UpdateInputData(DataRow row, TakeoffVariableCollection variableCollection)
        {
            base.UpdateInputData(row, variableCollection);

            if (CommonUtilities.TableDisplayRelationMap[EntityType] == LcTkTableEnum.eOBJECTS)
                return;

            foreach (var columnInfo in m_config_columns_map.Values)
            {
                string columnName = columnInfo.ColumnName;
                if (!IsColumnOfType(columnName, ColumnTypeEnum.NumericInputColumn | ColumnTypeEnum.NonNumericInputColumn))
                    continue;

                // Columns with no matching variable in the collection are left untouched.
                int col = variableCollection.Find(columnName);

                if (col == -1)
                    continue;

                TakeoffVariable variable = variableCollection.GetItem(col);

                TakeoffVariableDefinition definition = variable.Definition;
                VariantData originalValue = variable.Value;


                if (!originalValue.IsNone)
                    row[columnName + "_" + ConfigColumnSuffixStrings[0]] = variable.ValueToDisplayString();
                else
                    row[columnName + "_" + ConfigColumnSuffixStrings[0]] = DBNull.Value;

                if (definition.VariableType == VariableType.Numeric)
                {
                    if (!variable.IsUnitsNull)
                        row[columnName + "_" + ConfigColumnSuffixStrings[6]] = (int)variable.Units;
                    else
                        row[columnName + "_" + ConfigColumnSuffixStrings[6]] = DBNull.Value;
                }

                if (!definition.HasFixedValue)
                {
                    VariantData currentValue = variable.CalculateOriginalValue();
                    if (!currentValue.IsNone)
                    {
                        // The original value is stored as text. A value that is neither a display
                        // string, a double nor a boolean leaves the column unchanged.
                        if (currentValue.IsDisplayString)
                        {
                            row[columnName + "_" + ConfigColumnSuffixStrings[2]] = currentValue.ToDisplayString();
                        }
                        else if (currentValue.IsDouble)
                        {
                            row[columnName + "_" + ConfigColumnSuffixStrings[2]] = currentValue.ToDouble().ToString();
                        }
                        else if (currentValue.IsBoolean)
                        {
                            row[columnName + "_" + ConfigColumnSuffixStrings[2]] = currentValue.ToBoolean().ToString();
                        }

                    }
                    else
                    {
                        row[columnName + "_" + ConfigColumnSuffixStrings[2]] = DBNull.Value;
                    }
                }

                if (!definition.HasFixedUnits)
                {
                    if (!variable.IsOriginalUnitsNull)
                        row[columnName + "_" + ConfigColumnSuffixStrings[9]] = (int)variable.OriginalUnits;
                    else
                        row[columnName + "_" + ConfigColumnSuffixStrings[9]] = DBNull.Value;
                }
            }
        }

        /// <summary>
        /// Drops the cached rows but keeps the cache tables and their schema, so later lookups
        /// reload from the database.
        /// </summary>
        public void ClearCache()
        {
            if (m_object_table != null)
                m_object_table.Clear();
            if (m_object_step_table != null)
                m_object_step_table.Clear();
            if (m_object_resource_table != null)
                m_object_resource_table.Clear();
        }

        private DataTable GetCachedTable()
        {
            return GetCachedTable(GetTableNameSqlText());
        }

        /// <summary>
        /// Returns null for grid tables other than objects, steps and resources, and before
        /// OnTableSchemaChanged has run.
        /// </summary>
        private DataTable GetCachedTable(LcTkTableEnum table)
        {
            DataTable cachedTable = null;
            switch (table)
            {
                case LcTkTableEnum.eOBJECTS:
                    cachedTable = m_object_table;
                    break;
                case LcTkTableEnum.LCTKTABLE_OBJECT_STEP:
                    cachedTable = m_object_step_table;
                    break;
                case LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE:
                    cachedTable = m_object_resource_table;
                    break;
            }

            return cachedTable;
        }

        /// <summary>
        /// A new grid schema makes the old cache rows unusable. The cache and scratch tables for
        /// the current grid table are recreated as empty clones of m_table, and the other tables'
        /// caches keep their earlier schema.
        /// </summary>
        protected override void OnTableSchemaChanged()
        {
            switch (GetTableNameSqlText())
            {
                case LcTkTableEnum.eOBJECTS:
                    m_object_table = m_table.Clone();
                    m_object_table_clone = m_table.Clone();
                    break;
                case LcTkTableEnum.LCTKTABLE_OBJECT_STEP:
                    m_object_step_table = m_table.Clone();
                    m_object_step_table_clone = m_table.Clone();
                    break;
                case LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE:
                    m_object_resource_table = m_table.Clone();
                    m_object_resource_table_clone = m_table.Clone();
                    break;
            }
        }

        /// <summary>
        /// Reuses the pre-built scratch table after removing its rows, so the column layout matches
        /// m_table. Falls back to the base table when none exists.
        /// </summary>
        protected override DataTable GetTempTable(LcTkTableEnum tableName)
        {
            DataTable tempTable = null;

            switch (tableName)
            {
                case LcTkTableEnum.eOBJECTS:
                    tempTable = m_object_table_clone;
                    break;
                case LcTkTableEnum.LCTKTABLE_OBJECT_STEP:
                    tempTable = m_object_step_table_clone;
                    break;
                case LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE:
                    tempTable = m_object_resource_table_clone;
                    break;
            }

            if (tempTable != null)
            {
                if (tempTable.Rows.Count > 0)
                    tempTable.Rows.Clear();
                return tempTable;
            }
            else
                return base.GetTempTable(tableName);
        }

        private DataRow RequestDataRow(long rowId)
        {
            DataTable cachedTable = GetCachedTable();

            return RequestDataRow(cachedTable, rowId);
        }

        private DataRow RequestDataRow(LcTkTableEnum tableType, long rowId)
        {
            DataTable cachedTable = GetCachedTable(tableType);
            return RequestDataRow(cachedTable, rowId);
        }

        /// <summary>
        /// Returns a cached row or loads it from the database into the cache. The copy goes by
        /// column index, so the cache schema must match the loaded row's column order. Refinement
        /// runs on cache hits too, so sheet id and breakdown are always current. AcceptChanges
        /// leaves the cached row with no pending edits.
        /// </summary>
        private DataRow RequestDataRow(DataTable cachedTable, long rowId)
        {
            object[] keyFields = new object[] { GetTableNameSqlText().ToString(), rowId };

            DataRow row = cachedTable.Rows.Find(keyFields);
            if (row == null)
            {
                DataRow dataFromDb = GetDataRowFromDatabase(rowId, GetTableNameSqlText(), true);
                if (dataFromDb != null)
                {
                    row = cachedTable.NewRow();
                    row.BeginEdit();

                    for (int index = 0; index < dataFromDb.Table.Columns.Count; index++)
                        row[index] = dataFromDb[index];
                    row.EndEdit();

                    cachedTable.Rows.Add(row);
                }
            }

            if (row != null)
            {
                PostRefineDataRow(row);
                row.AcceptChanges();
            }

            return row;
        }

        /// <summary>
        /// Fill-time variant: a cache miss is served from the bulk-filled scratch table instead of
        /// a database query. RefineDataRowAfterFill runs while the row is still in edit. EndEdit
        /// sits in finally, so an exception can't leave the row open.
        /// </summary>
        private DataRow RequestDataRow(DataTable cachedTable, long rowId, DataTable tempTable, PreRefineDataRowsUserData userData)
        {
            object[] keyFields = new object[] { GetTableNameSqlText().ToString(), rowId };

            DataRow row = cachedTable.Rows.Find(keyFields);
            if (row == null)
            {
                DataRow dataFromDb = tempTable.Rows.Find(keyFields);
                if (dataFromDb != null)
                {
                    row = cachedTable.NewRow();
                    try
                    {
                        row.BeginEdit();
                        for (int index = 0; index < dataFromDb.Table.Columns.Count; index++)
                            row[index] = dataFromDb[index];
                        RefineDataRowAfterFill(row, userData);
                    }
                    finally
                    {
                        row.EndEdit();
                    }
                    cachedTable.Rows.Add(row);
                }
            }

            if (row != null)
            {
                PostRefineDataRow(row, userData);
                row.AcceptChanges();
            }

            return row;
        }

        /// <summary>
        /// Applies breakdown, sheet id and resource name within one edit. userData may be null, and
        /// PostUpdateFullBS then uses the per-row lookups.
        /// </summary>
        private DataRow PostRefineDataRow(DataRow row, object userData = null)
        {
            try
            {
                row.BeginEdit();
                PostUpdateFullBS(row, userData);
                
                PostUpdateCurrentActiveSheetId(row);
                PostUpdateObjectResourceName(row);
            }
            finally
            {
                row.EndEdit();
            }
            return row;
        }

        private void PreInsert(LcTkTableEnum tableType, long rowId)
        {


        }

        /// <summary>
        /// Evicts the cached row so the next RequestDataRow reloads the updated record.
        /// </summary>
        private void PreUpdate(LcTkTableEnum tableType, long rowId)
        {
            DataTable cachedTable = GetCachedTable(tableType);
            if (cachedTable == null)
                return;

            object[] keyFields = new object[] { tableType.ToString(), rowId };
            DataRow row = cachedTable.Rows.Find(keyFields);
            if (row != null)
            {
                cachedTable.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Evicts the cached row of a deleted record so it can't be served again.
        /// </summary>
        private void PreDelete(LcTkTableEnum tableType, long rowId)
        {
            DataTable cachedTable = GetCachedTable(tableType);
            if (cachedTable == null)
                return;

            object[] keyFields = new object[] { tableType.ToString(), rowId };
            DataRow row = cachedTable.Rows.Find(keyFields);
            if (row != null)
            {
                cachedTable.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Fills m_table with the rows of the current entity. Ids are resolved first, parent items
        /// and breakdown paths are gathered into userData, and each row is taken through the cache.
        /// One AcceptChanges at the end commits everything, then the cache is trimmed.
        /// </summary>
        protected override void InnerFillTableData(PelvotorConnection connection)
        {
            List<long> ids = GetIdsToFillTableData();
            if (ids == null)
                return;

            m_table.BeginLoadData();

            DataTable cachedTable = GetCachedTable();
            DataTable tempTable = cachedTable.Clone();

            long? lastItem = -1;
            bool first = true;
            bool fillTempTable = true;

            // The maps grow as ids are processed, so later rows under the same item reuse its
            // breakdown path.
            PreRefineDataRowsUserData userData = new PreRefineDataRowsUserData(new Dictionary<long, long>(), new Dictionary<long, List<string>>());

            foreach (long id in ids)
            {
                if (first)
                {
                    first = false;
                    lastItem = GetParentItemID(id);
                }

                if (EntityType == LcTkTableEnum.eITEM_GROUPS)
                {
                    // first is already false here, so this re-resolves the parent item for every
                    // id of an item group entity (its objects lie under several items), the first included.
                    if (!first)
                        lastItem = GetParentItemID(id);
                }

                // When a parent item can't be resolved, the fill stops before EndLoadData and
                // AcceptChanges.
                if (!lastItem.HasValue)
                    return;

                // Add throws ArgumentException if the id list contains an id twice.
                userData.RowtoItemIDMap.Add(id, lastItem.Value);
                if (!userData.ItemIDtoPrefixBSPathMap.ContainsKey(lastItem.Value))
                {
                    List<string> prefixBSPath = CommonUtilities.GetBreakdownStringList(LcTkTableEnum.eITEMS, lastItem.Value); ;
                    userData.ItemIDtoPrefixBSPathMap.Add(lastItem.Value, prefixBSPath);
                }

                object[] keyFields = new object[] { GetTableNameSqlText(), id };
                // Only the first id missing from the cache triggers a query.
                // GetTableGenerationSqlText loads every row of the grid into tempTable at once,
                // and fillTempTable keeps later misses from querying again.
                if (!cachedTable.Rows.Contains(keyFields) && fillTempTable)
                {
                    using (PelvotorCommand cmd = m_connection.CreateCommand())
                    {
                        using (PelvotorDataAdapter adapter = new PelvotorDataAdapter(cmd))
                        {
                            adapter.SelectCommand.CommandText = GetTableGenerationSqlText();
                            adapter.Fill(tempTable);
                        }
                    }

                    fillTempTable = false;
                }

                var row = RequestDataRow(cachedTable, id, tempTable, userData);
                // accept = false, because the whole table is committed after the loop.
                InsertSingleRow(row, false);
            }

            m_table.EndLoadData();

            m_table.AcceptChanges();

            CleanCacheTable(cachedTable);
        }

        /// <summary>
        /// Once the cache reaches MAX_OBJECT_CACHE rows, removes about half of them, skipping rows
        /// whose parent id equals EntityId. With a cap of 100000, at most 50001 rows are collected.
        /// Rows are gathered first and removed afterwards, so the row collection isn't changed
        /// while it is enumerated.
        /// </summary>
        private void CleanCacheTable(DataTable table)
        {
            if (table == null || table.Rows.Count < MAX_OBJECT_CACHE)
                return;

            string parentColumnName = GetParentColumnName();

            // Tracking parent item counter.
            Dictionary<long, List<DataRow>> itemid_cachedRows_map = new Dictionary<long, List<DataRow>>();

            int half = MAX_OBJECT_CACHE / 2;
            int removed_rows = 0;

            foreach (DataRow row in table.Rows)
            {
                long itemID = GetParentIdFromDataRow(row, parentColumnName);
                if (itemID == EntityId)
                    continue;

                List<DataRow> cachedRows = null;
                if (!itemid_cachedRows_map.TryGetValue(itemID, out cachedRows))
                {
                    cachedRows = new List<DataRow>();
                    itemid_cachedRows_map.Add(itemID, cachedRows);
                }

                cachedRows.Add(row);

                removed_rows++;

                // The break comes after the count passes half, so half + 1 rows can be removed.
                if (removed_rows > half)
                    break;
            }

            // Remove the collected rows from the cached table.
            foreach (List<DataRow> cachedRows in itemid_cachedRows_map.Values)
            {
                foreach (DataRow cachedRow in cachedRows)
                {
                    table.Rows.Remove(cachedRow);
                }
            }

            // If rows with the skipped parent kept the table above the cap, the whole cache is
            // emptied.
            if (table.Rows.Count > MAX_OBJECT_CACHE)
            {
                table.Clear();
            }

            table.AcceptChanges();
        }

        /// <summary>
        /// Throws FormatException when the column holds DBNull or a non-numeric value.
        /// </summary>
        private long GetParentIdFromDataRow(DataRow row, string parentName)
        {
            return long.Parse(row[parentName].ToString());
        }

        /// <summary>
        /// The parent column of each grid table is the key its FullBS loader expects: the parent
        /// item for objects, the step for object steps and the step resource for object resources.
        /// Any other table gives null.
        /// </summary>
        private string GetParentColumnName()
        {
            string parentName = null;

            switch (GetTableNameSqlText())
            {
                case LcTkTableEnum.eOBJECTS:
                    parentName = LcTkUtility.ObjectTableParentColumnName;
                    break;
                case LcTkTableEnum.LCTKTABLE_OBJECT_STEP:
                    parentName = LcTkUtility.ObjectStepTableStepIDColumnName;
                    break;
                case LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE:
                    parentName = LcTkUtility.ObjectResourceTableStepResourceIDColumnName;
                    break;
            }
            return parentName;
        }

        /// <summary>
        /// Copies a refined row into m_table by column index, then builds its cell objects. A null
        /// row is ignored. With accept = true the commit is left to
        /// AfterInsertSingleRowFromDatabaseChanges.
        /// </summary>
        private void InsertSingleRow(DataRow row, bool accept = true)
        {
            if (row != null)
            {
                DataRow newRow = m_table.NewRow();
                newRow.BeginEdit();
                for (int index = 0; index < row.Table.Columns.Count; index++)
                    newRow[index] = row[index];

                PostFillCellObjectColumn(newRow);
                newRow.EndEdit();
                m_table.Rows.Add(newRow);

                if (accept)
                    m_table_need_accept_change = true;
            }
        }

        /// <summary>
        /// Returns null when the entity type, entity id or grid table is missing. Otherwise selects
        /// the ids of grid-table rows that match GetConditionSqlText.
        /// </summary>
        protected List<long> GetIdsToFillTableData()
        {
            if (EntityType == LcTkTableEnum.INVALID || !EntityId.HasValue || GetTableNameSqlText() == LcTkTableEnum.INVALID)
                return null;

            StringBuilder queryCondition = new StringBuilder();

            queryCondition.Append("Select ID ");
            queryCondition.Append(" From ");
            queryCondition.Append(DocTakeoff.ConvertTableEnumToDBTableName(GetTableNameSqlText()));
            queryCondition.Append(" Where ");
            queryCondition.Append(GetConditionSqlText(EntityId.Value, EntityType));

            return DatabaseUtilities.SelectIds(queryCondition.ToString());
        }

        /// <summary>
        /// Commits rows added one by one from database change notifications with a single
        /// AcceptChanges.
        /// </summary>
        public void AfterInsertSingleRowFromDatabaseChanges()
        {
            if (m_table_need_accept_change)
            {
                m_table.AcceptChanges();
                m_table_need_accept_change = false;
            }
        }

        /// <summary>
        /// Adds a row only when the new record belongs to the current entity and isn't already in
        /// m_table. The Raise calls bracket the insert.
        /// </summary>
        protected override void InsertTableRow(long entityId, LcTkTableEnum entityType)
        {
            PreInsert(entityType, entityId);

            if (CurrentEntityIsUpdated(entityId, entityType))
            {
                DataRow updatedRow = GetRowFromTable(m_table, entityId, entityType);
                if (updatedRow != null)
                    return;

                updatedRow = RequestDataRow(entityId);

                RaiseBeforeInsertRow();
                InsertSingleRow(updatedRow);
                RaiseAfterInsertRow();
            }
        }

        /// <summary>
        /// The cache entry is evicted for any table type, but the grid row is removed only when the
        /// deleted record is of the grid's own table.
        /// </summary>
        protected override void DeleteTableRow(long entityId, LcTkTableEnum entityType)
        {
            PreDelete(entityType, entityId);

            if (entityType == GetTableNameSqlText())
            {
                base.DeleteTableRow(entityId, entityType);
            }
        }

        /// <summary>
        /// True only if the record is of the grid's table and its reference chain leads up to
        /// EntityId. For an item-group entity, refTable is eITEMS: the record's item id is read,
        /// then GetParentId walks up to its group, which is compared with EntityId.
        /// </summary>
        private bool CurrentEntityIsUpdated(long entityId, LcTkTableEnum entityType)
        {
            if (entityType == GetTableNameSqlText())
            {
                LcTkTableEnum refTable = GetValidObjectReferenceTable(this.EntityType);
                if (refTable == LcTkTableEnum.INVALID)
                    return false;

                string parentAttrName = LcTkTableUtility.GetReferenceColumnName(refTable, entityType);
                if (!string.IsNullOrEmpty(parentAttrName))
                {
                    long parentAttrValue = -1;
                    if (long.TryParse(DatabaseUtilities.SelectEntity(entityType, entityId, parentAttrName), out parentAttrValue))
                    {
                        if (EntityId == GetParentId(this.EntityType, refTable, parentAttrValue))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The cache is evicted first, so RequestDataRow reloads fresh data before it is merged
        /// into the grid row.
        /// </summary>
        protected override void UpdateTableRow(long entityId, LcTkTableEnum entityType)
        {
            PreUpdate(entityType, entityId);

            LcTkTableEnum tableName = GetTableNameSqlText();
            if (tableName == LcTkTableEnum.INVALID)
                return;

            if (entityType == tableName)
            {
                if (!CurrentEntityIsUpdated(entityId, entityType))
                    return;

                var row = RequestDataRow(entityId);
                InnnerUpdateTableRow(entityId, entityType, row);
            }
        }

        /// <summary>
        /// Merges reloaded values into the existing grid row, one column at a time. Only changed
        /// columns are assigned, and each assignment triggers UpdateTableRowByColumnChanged.
        /// </summary>
        protected virtual void InnnerUpdateTableRow(long rowId, LcTkTableEnum table, DataRow temp)
        {
            DataRow row = GetRowFromTable(m_table, rowId, table);
            if (row == null)
                return;

            if (temp != null)
            {
                try
                {
                    row.BeginEdit();

                    foreach (DataColumn column in row.Table.Columns)
                    {
                        if (DatabaseInvalidColumns.Contains(column.ColumnName))
                            continue;

                        if (!row[column].Equals(temp[column.ColumnName]))
                        {
                            row[column] = temp[column.ColumnName];
                            UpdateTableRowByColumnChanged(row, column.ColumnName);
                        }
                    }

                    // Every display cell is swapped for a clone, so each cell in the row becomes a
                    // new object after the update.
                    foreach (DisplayColumnInfo displayColumn in DisplayColumns)
                    {
                        BaseCell orignCell = (BaseCell)row[displayColumn.ColumnName];
                        BaseCell newCell = orignCell.Clone();
                        row[displayColumn.ColumnName] = newCell;
                    }
                }
                finally
                {
                    row.EndEdit();
                    row.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// A cell value gets AssignTempProperties called on it before the base class writes it to
        /// the database.
        /// </summary>
        protected override void UpdateDatabaseRecord(DataRow row, string column, object newValue)
        {
            BaseCell cellValue = newValue as BaseCell;
            if (cellValue != null)
                cellValue.AssignTempProperties();

            base.UpdateDatabaseRecord(row, column, newValue);
        }

        /// <summary>
        /// For fields stored on eOBJECTS, such as the inherited WBS of a step or resource row, the
        /// write id becomes the referenced object's id instead of the grid row's own id.
        /// </summary>
        protected override void GetDatabaseMappingInfo(DataRow row, string fieldName, out LcTkTableEnum table, out string field, out long? id)
        {
            base.GetDatabaseMappingInfo(row, fieldName, out table, out field, out id);

            if (table == LcTkTableEnum.eOBJECTS)
            {
                long refId = (long)row[LcTkUtility.ConfigTableIDColumnName];
                id = TakeoffUtilities.GetReferencedObjectId(GetTableNameSqlText(), refId);
            }
        }

        /// <summary>
        /// SQL selecting the ids of all object steps of one object, used as a subquery below.
        /// </summary>
        private string GetReferencedObjectStepIds(long entityId)
        {
            StringBuilder construct_query = new StringBuilder();
            construct_query.Append("Select ");
            construct_query.Append(LcTkUtility.ConfigTableIDColumnName);
            construct_query.Append(" From ");
            construct_query.Append(DocTakeoff.ConvertTableEnumToDBTableName(LcTkTableEnum.LCTKTABLE_OBJECT_STEP));
            construct_query.Append(" Where ");
            construct_query.Append(DocTakeoff.ObjectSteps.ObjectId.Name);
            construct_query.Append("=");
            construct_query.Append(entityId);
            return construct_query.ToString();
        }

        /// <summary>
        /// Finds grid rows affected by a change to one object: resource rows whose object step
        /// belongs to it, or that object's step rows.
        /// </summary>
        private List<long> GetChangedIdsByObjectTableUpdate(long objectId)
        {
            StringBuilder queryString = new StringBuilder();
            if (GetTableNameSqlText() == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
            {
                queryString.Append("Select ");
                queryString.Append(LcTkUtility.ConfigTableIDColumnName);
                queryString.Append(" From ");
                queryString.Append(DocTakeoff.ConvertTableEnumToDBTableName(LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE));
                queryString.Append(" Where ");
                queryString.Append(DocTakeoff.ObjectResources.ObjectStepId.Name);
                queryString.Append(" In (");
                queryString.Append(GetReferencedObjectStepIds(objectId));
                queryString.Append(")");
            }
            if (GetTableNameSqlText() == LcTkTableEnum.LCTKTABLE_OBJECT_STEP)
            {
                queryString.Append(GetReferencedObjectStepIds(objectId));
            }

            IEnumerable<long> changedIds = DataReaderHelper.Select<long>(m_connection, queryString.ToString());
            var results = new List<long>();
            results.AddRange(changedIds);
            return results;
        }

        /// <summary>
        /// Walks the formula-inheritance chain up from the grid table. If entityType appears on the
        /// chain, returns the grid ids that inherit from entityId; otherwise the list is empty.
        /// </summary>
        private List<long> GetChangedIdsByInheritRelation(long entityId, LcTkTableEnum entityType)
        {
            var results = new List<long>();

            LcTkTableEnum currentTable = GetTableNameSqlText();
            LcTkTableEnum parentTable = LcTkTableUtility.GetFormulaInheritanceParentTableNameEnum(currentTable);
            while (parentTable != LcTkTableEnum.INVALID)
            {
                if (parentTable == entityType)
                {
                    IEnumerable<long> changedIds = DataReaderHelper.Select<long>(m_connection, GetIdsByInheritReferenceSqlText(GetTableNameSqlText(), entityType, entityId));
                    results.AddRange(changedIds);
                    break;
                }

                currentTable = parentTable;
                parentTable = LcTkTableUtility.GetFormulaInheritanceParentTableNameEnum(currentTable);
            }

            return results;
        }

        /// <summary>
        /// Builds the id list recursively, one level per hierarchy step, from baseTable up to
        /// targetTable. For a table A whose parent is B, target B with id 9 gives "Select ID From A
        /// Where &lt;B column&gt; In (9)", and deeper levels nest inside.
        /// </summary>
        protected string GetIdsByHierarchyReferenceSqlText(LcTkTableEnum baseTable, LcTkTableEnum targetTable, long targetId)
        {
            if (baseTable == targetTable)
                return targetId.ToString();

            LcTkTableEnum fatherTable = CommonUtilities.GetHierarchyParent(baseTable);
            // A table that is its own parent is the hierarchy's root. The recursion stops there
            // with DBNull's text instead of a subquery.
            if (baseTable == fatherTable)
                return DBNull.Value.ToString();

            string fatherAttributeName = LcTkTableUtility.GetReferenceColumnName(fatherTable,
                                                                                                                                                    baseTable);

            StringBuilder construct_query = new StringBuilder();
            construct_query.Append("Select ");
            construct_query.Append(LcTkUtility.ConfigTableIDColumnName);
            construct_query.Append(" From ");
            construct_query.Append(DocTakeoff.ConvertTableEnumToDBTableName(baseTable));
            construct_query.Append(" Where ");
            construct_query.Append(fatherAttributeName);
            construct_query.Append(" In (");
            construct_query.Append(GetIdsByHierarchyReferenceSqlText(fatherTable, targetTable, targetId));
            construct_query.Append(")");

            return construct_query.ToString();
        }

        /// <summary>
        /// Item group entities filter by the items table (the objects of its items). Model-item page and
        /// model-item viewpoint entities have no reference table, so they give no rows and no
        /// updates.
        /// </summary>
        private LcTkTableEnum GetValidObjectReferenceTable(LcTkTableEnum table)
        {
            if (LcTkTableEnum.eITEM_GROUPS == table)
                return LcTkTableEnum.eITEMS;
            else if (LcTkTableEnum.LCTKTABLE_OBJECT_MODELITEMPAGE == table
                  || LcTkTableEnum.LCTKTABLE_OBJECT_MODELITEMVIEWPOINT == table)
                return LcTkTableEnum.INVALID;
            else
                return table;
        }

        /// <summary>
        /// Climbs the hierarchy one level per call, reading each child's reference column, until
        /// parentTable is reached. Example: childTable eITEMS id 5 under group 2 with parentTable
        /// eITEM_GROUPS gives 2. Returns null at the root or when a value doesn't parse.
        /// </summary>
        private long? GetParentId(LcTkTableEnum parentTable, LcTkTableEnum childTable, long childId)
        {
            if (childTable == parentTable)
                return childId;

            LcTkTableEnum fatherTable = CommonUtilities.GetHierarchyParent(childTable);
            if (fatherTable == childTable)
                return null;

            string fatherAttributeName = LcTkTableUtility.GetReferenceColumnName(fatherTable, childTable);
            string attrValue = DatabaseUtilities.SelectEntity(childTable, childId, fatherAttributeName);

            long parentId = 0;
            if (long.TryParse(attrValue, out parentId))
                return GetParentId(parentTable, fatherTable, parentId);

            return null;
        }

        /// <summary>
        /// Object rows with no model item (null, DBNull or an empty Guid) and no markup entry are
        /// marked with Hyperlink 1. Other rows are left as they are.
        /// </summary>
        protected override void UpdateHyperlinkType(DataRow row)
        {
            LcTkTableEnum rtype = GetRowType(row);
            if (rtype == LcTkTableEnum.eOBJECTS)
            {
                long cfgId = long.Parse(row[LcTkUtility.ConfigTableIDColumnName].ToString());

                // Determine whether the cfg is a orphan cfg.
                string itemIdColumn = DocTakeoff.Objects.ModelItemId.Name;
                if (row[itemIdColumn] == null || row[itemIdColumn] is DBNull || row[itemIdColumn].Equals(Guid.Empty))
                {
                    if (!DatabaseUtilities.IsTableContainsValue(LcTkTableEnum.Markup, LcTkUtility.MarkupTableObjectIdColumnName, cfgId))
                        row[ExtensionField.Hyperlink.ToString()] = 1;
                }
            }
        }

        /// <summary>
        /// Loader for the resource-name unit. The key is unboxed as a long.
        /// </summary>
        private static string GetResourceNameWithStepResourceId(Object rowId)
        {
            return CommonUtilities.GetStepResourceName((long)rowId);
        }

        /// <summary>
        /// Re-reads the active sheet and restamps the grid table, committing it, then restamps the
        /// three caches. Cached rows are committed only when RequestDataRow next returns them.
        /// </summary>
        public void RefineActiveSheetId()
        {
            m_current_sheet_id = CurrentSheetId.ToString();

            UpdateDataTableCurrentSheetId(m_table, m_current_sheet_id);
            if (m_table != null)
                m_table.AcceptChanges();

            UpdateDataTableCurrentSheetId(m_object_table, m_current_sheet_id);
            UpdateDataTableCurrentSheetId(m_object_step_table, m_current_sheet_id);
            UpdateDataTableCurrentSheetId(m_object_resource_table, m_current_sheet_id);
        }

        /// <summary>
        /// Row id of the active sheet in DocTakeoff.SheetIds. A sheet not listed yet is added with
        /// its display name before the lookup.
        /// </summary>
        public long CurrentSheetId
        {
            get
            {
                Guid guid = Autodesk.Pelvotor.Api.Application.MainDocument.DocumentInfo.Value.CurrentSheet.Guid;

                if (!DocTakeoff.SheetIds.Contains(guid))
                    DocTakeoff.SheetIds.AddSheetId(guid, Autodesk.Pelvotor.Api.Application.MainDocument.DocumentInfo.Value.CurrentSheet.DisplayName);

                return DocTakeoff.SheetIds.GetRowId(guid);
            }
        }

        /// <summary>
        /// Tables without the sheet-id column are skipped.
        /// </summary>
        public void UpdateDataTableCurrentSheetId(DataTable objectTable, string rowId)
        {
            if (objectTable == null)
                return;

            string columnName = WorkbookGridTableBuilder.ExtensionField.CurrentActiveSheetId.ToString();

            if (objectTable.Columns.Contains(columnName))
            {
                foreach (DataRow row in objectTable.Rows)
                {
                    row.BeginEdit();
                    row[columnName] = rowId;
                    row.EndEdit();
                }
            }
        }

        #endregion
    }
}
