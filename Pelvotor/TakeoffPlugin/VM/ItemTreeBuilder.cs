/*
 * Builds the takeoff item tree and keeps its rows in step with the takeoff database.
 * ItemTreeBuilder describes the levels as item groups, items and step resources, with steps
 * between items and step resources unless the configuration file type is Human. After each row is
 * filled, it replaces step-resource names with their resource's name and shows item names with
 * their object count, reading both through per-name cache units. It also keeps a per-row
 * markup-visibility lock flag and raises TakeoffEvents when the flag changes. FillTableData
 * preloads the object counts in two queries, but only for the builder registered in
 * SharedItemTreeBuilderMgr, or for any builder while none is registered.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Takeoff.Interop.ComApi;
using Autodesk.Pelvotor.Api.Interop.ComApi;
using Autodesk.Pelvotor.Internal.Interop.ComApi;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public class ItemTreeBuilder : TreeTableBuilder
    {
        /// <summary>
        /// Cache unit keyed by item id (a boxed long) that yields the item's object count.
        /// SupplySelectItemObjectCount fills it in bulk and RefineDisplayName reads it.
        /// </summary>
        private DatabaseCacheUnit m_SelectItemObjectCount;
        /// <summary>
        /// Cache unit keyed by resource id (a boxed long) that yields the resource name.
        /// FillNameForStepResource reads it.
        /// </summary>
        private DatabaseCacheUnit m_GetResourceNameWithResourceId;
        /// <summary>
        /// True only while FillTableData runs. During that time RefineDataRowAfterFill skips the
        /// per-row visibility request event.
        /// </summary>
        private bool m_inside_fill;

        public ItemTreeBuilder()
        {
            ExtensionColumnsMap.Add(TreeTableEnum.ResourceId, "'0'");
            ExtensionColumnsMap.Add(TreeTableEnum.Marked, "'0'");
            DatabaseInvalidColumns.Add(TreeTableEnum.Marked.ToString());

            ExtensionColumnsMap.Add(TreeTableEnum.DisplayName, "''");
            // MarkupVisibilityLocked starts as an empty string. Every lock method below treats
            // empty as unlocked and any non-empty text as locked.
            ExtensionColumnsMap.Add(TreeTableEnum.MarkupVisibilityLocked, "''");
            DatabaseInvalidColumns.Add(TreeTableEnum.MarkupVisibilityLocked.ToString());
            //The database queries produce results with multiple MBytes and run frequently.
            //Hence we provide a per node in memory cache.
            m_GetResourceNameWithResourceId = DBCache.RegistCacheUnit("GetResourceNameWithResourceId", GetResourceNameWithResourceId);
            // Each unit is registered under a name together with the static lookup it is given.
            // The two registrations match the two fields above.
            m_SelectItemObjectCount = DBCache.RegistCacheUnit("SelectItemObjectCount", SelectItemObjectCount);
        }

        /// <summary>
        /// When true, rows refined outside a fill raise a request event, so listeners can say
        /// whether the item's markup visibility is locked.
        /// </summary>
        public bool RefineLockMarkupVisibility { get; set; }

        /// <summary>
        /// Acts only when the row is currently unlocked, so repeated calls set "1" and raise the
        /// lock event once. AcceptChanges leaves the flag as an accepted value instead of a pending
        /// row change. The event carries the row's CatalogId, which must hold a Guid.
        /// </summary>
        public void LockMarkupVisibility(DataRow row)
        {
            if (string.IsNullOrEmpty(row[TreeTableEnum.MarkupVisibilityLocked.ToString()].ToString()))
            {
                row[TreeTableEnum.MarkupVisibilityLocked.ToString()] = "1";
                row.AcceptChanges();

                Guid catalogId = (Guid)row[TreeTableEnum.CatalogId.ToString()];
                TakeoffEvents.Instance.RaiseLockItemVisibilityEvent(this, new LockItemVisibilityEventArgs(catalogId));

            }
        }

        /// <summary>
        /// Mirror of LockMarkupVisibility. It acts only on a locked row, clears the flag to empty,
        /// accepts the change and raises the unlock event with the row's CatalogId.
        /// </summary>
        public void UnLockMarkupVisibility(DataRow row)
        {
            if (!string.IsNullOrEmpty(row[TreeTableEnum.MarkupVisibilityLocked.ToString()].ToString()))
            {
                row[TreeTableEnum.MarkupVisibilityLocked.ToString()] = string.Empty;
                row.AcceptChanges();
                Guid catalogId = (Guid)row[TreeTableEnum.CatalogId.ToString()];
                TakeoffEvents.Instance.RaiseUnlockItemVisibilityEvent(this, new UnlockItemVisibilityEventArgs(catalogId));
            }
        }

        /// <summary>
        /// Clears the flag on every live row and raises a single unlock-all event afterwards. The
        /// event is raised even when no row was locked. Deleted and Detached rows are skipped
        /// because reading their current values would throw.
        /// </summary>
        public void UnLockMarkupVisibility()
        {
            string columnName = TreeTableEnum.MarkupVisibilityLocked.ToString();
            foreach (var row in m_table.Rows)
            {
                if ((((DataRow)row).RowState != DataRowState.Deleted) && (((DataRow)row).RowState != DataRowState.Detached) &&
                    !string.IsNullOrEmpty(((DataRow)row)[TreeTableEnum.MarkupVisibilityLocked.ToString()].ToString()))
                {
                    ((DataRow)row)[columnName] = string.Empty;
                    ((DataRow)row).AcceptChanges();
                  
                }
            }
            TakeoffEvents.Instance.RaiseUnlockAllItemVisibilityEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns the live rows whose flag is non-empty, in table order. It returns an empty list
        /// when none are locked. The rows are the table's own DataRow objects, so changes made to
        /// them show in the tree.
        /// </summary>
        public List<DataRow> GetMarkupVisibilityLockedRows()
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (var row in m_table.Rows)
            {
                if ((((DataRow)row).RowState != DataRowState.Deleted) && (((DataRow)row).RowState != DataRowState.Detached))
                {
                    if (!string.IsNullOrEmpty(((DataRow)row)[TreeTableEnum.MarkupVisibilityLocked.ToString()].ToString()))
                    {
                        rows.Add(((DataRow)row));
                    }
                }
            }
            return rows;
        }
       
        /// <summary>
        /// Item groups and items both hang under item groups. In Human configuration files no step
        /// level is described: step resources get a description with no parent field. Otherwise
        /// steps are described through their ItemId field and step resources through their StepId
        /// field.
        /// </summary>
        protected override void DefineTableHierarchy()
        {
            // Create table description for the tables we want to display                
            m_descriptions = new Dictionary<LcTkTableEnum, TableDesc>();
            // Item Groups
            var itemGroupDesc = new TableDesc(LcTkTableEnum.eITEM_GROUPS, LcTkTableEnum.eITEM_GROUPS, LcTkTableEnum.eITEM_GROUPS,
                TableBuilder.DocTakeoff.ItemGroups.Parent.Name, TableBuilder.DocTakeoff.ItemGroups.WBS.Name,
                TableBuilder.DocTakeoff.ItemGroups.Name.Name, true);

            // Items
            var itemDesc = new TableDesc(LcTkTableEnum.eITEMS, LcTkTableEnum.eITEM_GROUPS, LcTkTableEnum.eITEM_GROUPS,
                TableBuilder.DocTakeoff.Items.Parent.Name, TableBuilder.DocTakeoff.Items.WBS.Name,
                TableBuilder.DocTakeoff.Items.Name.Name, true);          

            m_descriptions.Add(itemGroupDesc.TableName, itemGroupDesc);
            m_descriptions.Add(itemDesc.TableName, itemDesc);

            if (TableBuilder.DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.Human)
            {
                var resourceDesc = new TableDesc(LcTkTableEnum.StepResource, LcTkTableEnum.LcTkTableStep, LcTkTableEnum.eITEMS, null, string.Empty, string.Empty, false);
                m_descriptions.Add(resourceDesc.TableName, resourceDesc);
            }
            else
            {
                var stepsDesc = new TableDesc(LcTkTableEnum.LcTkTableStep, LcTkTableEnum.eITEMS, LcTkTableEnum.eITEMS,
                    TableBuilder.DocTakeoff.Steps.ItemId.Name, string.Empty, TableBuilder.DocTakeoff.Steps.Name.Name, false);

                var stepResDesc = new TableDesc(LcTkTableEnum.StepResource, LcTkTableEnum.LcTkTableStep, LcTkTableEnum.LcTkTableStep,
                    TableBuilder.DocTakeoff.StepResources.StepId.Name, string.Empty, string.Empty, false);

                m_descriptions.Add(stepsDesc.TableName, stepsDesc);
                m_descriptions.Add(stepResDesc.TableName, stepResDesc);
            }
        }

        /// <summary>
        /// Order matters here. The step-resource name must be filled in before RefineDisplayName
        /// copies or extends the Name column, and the visibility request is skipped during bulk
        /// fills.
        /// </summary>
        protected override void RefineDataRowAfterFill(DataRow row, object userData)
        {
            base.RefineDataRowAfterFill(row, userData);
            FillNameForStepResource(row);
            RefineDisplayName(row);
            if (RefineLockMarkupVisibility && !m_inside_fill)
            {
                RefineDataRowLockMarkupVisibility(row);
            }
        }

        /// <summary>
        /// Bulk form: every item row whose CatalogId is in the set is marked "1" and accepted. Rows
        /// outside the set keep their current flag, no event is raised, and an empty set changes
        /// nothing.
        /// </summary>
        public void RefineDataRowLockMarkupVisibility(HashSet<Guid> catalogIds)
        {
            if (catalogIds.Count>0)
            {
                string key = TreeTableEnum.MarkupVisibilityLocked.ToString();
                string catalogId_key = TreeTableEnum.CatalogId.ToString();
                string type_key = TreeTableEnum.Type.ToString();
                foreach (var row in m_table.Rows)
                {
                    LcTkTableEnum type = (LcTkTableEnum)((DataRow)row)[type_key];
                    if (type == LcTkTableEnum.eITEMS)
                    {
                        Guid catalogId = (Guid)((DataRow)row)[catalogId_key];
                        if (catalogIds.Contains(catalogId))
                        {
                            ((DataRow)row)[key] = "1";
                            ((DataRow)row).AcceptChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-row form: only item rows are handled. The flag is set only when some handler
        /// marked the request Handled and asked for LockVisibility. Unlike the bulk form, this does
        /// not call AcceptChanges.
        /// </summary>
        public void RefineDataRowLockMarkupVisibility(DataRow row)
        {
            LcTkTableEnum type = (LcTkTableEnum)row[TreeTableEnum.Type.ToString()];
            if (type == LcTkTableEnum.eITEMS)
            {
                Guid catalogId = (Guid)row[TreeTableEnum.CatalogId.ToString()];
                RequestItemVisibilityEventArgs args = new RequestItemVisibilityEventArgs(catalogId);
                TakeoffEvents.Instance.RaiseRequestItemVisibilityEvent(this, args);
                if (args.Handled && args.LockVisibility)
                {
                    row[TreeTableEnum.MarkupVisibilityLocked.ToString()] = "1";
                }
            }
            
        }
        /// <summary>
        /// Builders other than the shared one skip the bulk preload and read counts through the
        /// cache one item at a time. The flag is cleared only after the base fill returns.
        /// </summary>
        public override void FillTableData(PelvotorConnection connection)
        {
            m_inside_fill = true;
            if (SharedItemTreeBuilderMgr.Manager.SharedItemTreeBuilder == null || this == SharedItemTreeBuilderMgr.Manager.SharedItemTreeBuilder)
            {
                SupplySelectItemObjectCount();
            }
            base.FillTableData(connection);
            m_inside_fill = false;
        }
        protected override void UpdateTableRow(long rowId, LcTkTableEnum tableName)
        {
            base.UpdateTableRow(rowId, tableName);
        }
        /// <summary>
        /// For step-resource rows, the Name and RBS configuration columns map to the eRESOURCES row
        /// whose id is in ResourceId. Edits in those columns therefore target the resource record
        /// and not the step resource. Every other column keeps the base mapping.
        /// </summary>
        protected override void GetDatabaseMappingInfo(DataRow row, string columnName, out LcTkTableEnum table, out string filed, out long? id)
        {
            base.GetDatabaseMappingInfo(row, columnName, out table, out filed, out id);

            // Special case of configuration columns
            if ((LcTkTableEnum)row[TreeTableEnum.Type.ToString()] == LcTkTableEnum.StepResource)
            {
                if (columnName == LcTkUtility.ConfigTableNameColumnName ||
                    columnName == LcTkUtility.ConfigTableRBSColumnName)
                {
                    table = LcTkTableEnum.eRESOURCES;
                    filed = columnName;
                    long resourceId = long.Parse(row[TreeTableEnum.ResourceId.ToString()].ToString());                    
                    id = resourceId;

                }
            }
            
        }
        /// <summary>
        /// For step-resource rows, the displayed name is replaced with the resource's name from the
        /// cache. The row is written only when the name differs, so an already-correct row is not
        /// modified.
        /// </summary>
        private void FillNameForStepResource(DataRow row)
        {
            if ((LcTkTableEnum)row[TreeTableEnum.Type.ToString()] == LcTkTableEnum.StepResource)
            {
                long resourceId = long.Parse(row[TreeTableEnum.ResourceId.ToString()].ToString());

                string resourceName = (string)m_GetResourceNameWithResourceId.Select(resourceId);
                if (!resourceName.Equals(row[TreeTableEnum.Name.ToString()]))
                {
                    row[TreeTableEnum.Name.ToString()] = resourceName;
                }
            }
        }

        /// <summary>
        /// First reads every item id, then counts object rows grouped by their parent column. Every
        /// item id is then supplied to the cache. Example: items 1, 2, 3 and objects with parents
        /// 1, 1, 3 give cached counts 1→2, 2→0, 3→1. Both readers cast columns to long, so the ids
        /// and counts must come back as Int64.
        /// </summary>
        private void SupplySelectItemObjectCount()
        {
            List<long> ids = new List<long>();
            StringBuilder stringBuilder = new StringBuilder();            
            stringBuilder.Append(string.Format("SELECT {0} FROM {1}",
                LcTkUtility.ItemTableIDColumnName,
                TableBuilder.DocTakeoff.Items.DbTableName));
            using (var db_command = TableBuilder.DocTakeoff.Database.Value.CreateCommand())
            {
                db_command.CommandText = stringBuilder.ToString();
                using (var db_Reader = db_command.ExecuteReader())
                {
                    while (db_Reader.Read())
                    {
                        ids.Add((long)db_Reader[0]);
                    }
                }
            }

            // With no items, nothing is supplied and the count query is not run.
            if (ids.Count > 0)
            {
                Dictionary<long, long> itemIdToObjectCount = new Dictionary<long, long>();
                StringBuilder objectCommandText = new StringBuilder();
                objectCommandText.Append(string.Format("SELECT {0}, COUNT({0}) FROM {1} ",
                        LcTkUtility.ObjectTableParentColumnName,
                        TableBuilder.DocTakeoff.Objects.DbTableName));
                objectCommandText.Append(string.Format("GROUP BY {0}",
                    LcTkUtility.ObjectTableParentColumnName));
                using (var db_command = TableBuilder.DocTakeoff.Database.Value.CreateCommand())
                {
                    db_command.CommandText = objectCommandText.ToString();
                    using (var db_Reader = db_command.ExecuteReader())
                    {
                        while (db_Reader.Read())
                        {
                            itemIdToObjectCount.Add((long)db_Reader[0], (long)db_Reader[1]);
                        }
                    }
                }
                foreach (var id in ids)
                {
                    long count = 0;
                    // TryGetValue resets count to 0 when no object names this item, so items with
                    // no objects still get a cached entry.
                    itemIdToObjectCount.TryGetValue(id, out count);
                    m_SelectItemObjectCount.ProvideDataForCache(id, count);
                }
            }
        }

        /// <summary>
        /// Lookup used by the resource-name cache unit. The id must be a boxed long or the cast
        /// throws.
        /// </summary>
        public static string GetResourceNameWithResourceId(object id)
        {
            long resource_Id = (long)id;
            return DatabaseUtilities.SelectEntity(LcTkTableEnum.eRESOURCES, resource_Id, TableBuilder.DocTakeoff.Resources.Name.Name);
        }

        private static object SelectItemObjectCount(object item_id)
        {
            return DatabaseUtilities.SelectItemObjectCount((long)item_id);
        }

        /// <summary>
        /// Item rows show the name followed by the count in parentheses with no space, e.g. "Wall"
        /// with 4 objects gives "Wall(4)". Every other row shows Name unchanged. DisplayName is
        /// written only when it differs.
        /// </summary>
        private void RefineDisplayName(DataRow row)
        {
            string display_name = null;
            if ((LcTkTableEnum)row[TreeTableEnum.Type.ToString()] == LcTkTableEnum.eITEMS)
            {
                long id = (long)row[TreeTableEnum.ID.ToString()];
                long count = (long)m_SelectItemObjectCount.Select(id);
                display_name = (string)row[TreeTableEnum.Name.ToString()] + string.Format(@"({0})", count);
            }
            else
            {
                display_name = (string)row[TreeTableEnum.Name.ToString()];
            }
            if (!display_name.Equals(row[TreeTableEnum.DisplayName.ToString()]))
            {
                row[TreeTableEnum.DisplayName.ToString()] = display_name;
            }
        }
    }
    /// <summary>
    /// Process-wide holder for one shared ItemTreeBuilder. The first registration wins; later calls
    /// return false and leave the existing builder in place.
    /// </summary>
    public class SharedItemTreeBuilderMgr
    {
        public static readonly SharedItemTreeBuilderMgr Manager = new SharedItemTreeBuilderMgr();
        private SharedItemTreeBuilderMgr() { }
        public ItemTreeBuilder SharedItemTreeBuilder { get; private set; }
        public bool RegisterSharedItemTreeBuilder(ItemTreeBuilder builder)
        {
            bool ret = false;
            if (SharedItemTreeBuilder == null)
            {
                SharedItemTreeBuilder = builder;
                ret = true;
            }
            return ret;
        }
    }

}
