/*
 * Maps takeoff database rows (item groups, items, steps, step resources, objects, object steps and
 * object resources) to one another and to model items in the main document. Most lookups go
 * through DocTakeoff, which fetches the document's takeoff on every access, and either read single
 * values with DatabaseUtilities.SelectEntity or run SQL built with string.Format through a command
 * and data reader. Hierarchy walks climb from step resource to step to item, or descend from item
 * group through subgroups and items to objects, whose rows then give model item GUIDs, saved
 * viewpoints or sheets. After takeoff objects are deleted, two methods restore the colour,
 * transparency and hidden state of the affected model items, based on which GUIDs the objects
 * table still references. Most lookup failures come back as -1, null or Guid.Empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
    public class TakeoffUtilities
    {
        /// <summary>
        /// Each generator feeds one channel of NextRandColor. All three seeds add the same
        /// seconds-of-day value, and the fixed offsets keep the three channels from drawing
        /// identical sequences.
        /// </summary>
        private static Random r_random = new Random(100000 + (int)DateTime.Now.TimeOfDay.TotalSeconds);
        private static Random g_random = new Random(1000 + (int)DateTime.Now.TimeOfDay.TotalSeconds);
        private static Random b_random = new Random(10 + (int)DateTime.Now.TimeOfDay.TotalSeconds);

        // PropertyCategory: Takeoff
        public static string TakeoffProperty_ModelLength { 
            get;
            private set;
        }

        public static string TakeoffProperty_ModelPerimeter { 
            get;
            private set;
        }

        public static string TakeoffProperty_ModelArea { 
            get;
            private set; 
        }
        /// <summary>
        /// Sets the display names that callers pass to GetModelItemProperty; the private setters
        /// mean only this class can change them.
        /// </summary>
        static TakeoffUtilities()
        {
            TakeoffProperty_ModelLength = "ModelLength";
            TakeoffProperty_ModelPerimeter = "ModelPerimeter";
            TakeoffProperty_ModelArea = "ModelArea";
        }

        /// <summary>
        /// Walks the categories in order and returns the first property whose DisplayName matches
        /// propertyName with the default ordinal, case-sensitive comparison. For example, passing
        /// TakeoffProperty_ModelArea finds a property shown as "ModelArea" but not one shown as
        /// "modelarea". A null item or name, missing categories or no match all return null.
        /// </summary>
        public static DataProperty GetModelItemProperty(ModelItem item, string propertyName)
        {
            if (item == null || propertyName == null)
            {
                return null;
            }
            if (item.PropertyCategories == null)
            {
                return null;
            }
            foreach (PropertyCategory property_category in item.PropertyCategories)
            {
                if (property_category != null && property_category.Properties != null)
                {
                    foreach (DataProperty data_property in property_category.Properties)
                    {
                        if (data_property != null && data_property.DisplayName != null && propertyName.Equals(data_property.DisplayName))
                        {
                            return data_property;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Applies a permanent colour override to the given items, and does nothing when no main
        /// document or model collection is available.
        /// </summary>
        public static void SetModelItemsColor(IEnumerable<ModelItem> items, Color color)
        {
            if (Application.MainDocument != null && Application.MainDocument.Models != null)
            {
                Application.MainDocument.Models.OverridePermanentColor(items, color);
            }
        }

        /// <summary>
        /// Works like SetModelItemsColor, but for transparency. The value is passed through without
        /// a range check here.
        /// </summary>
        public static void SetModelItemsTransparency(IEnumerable<ModelItem> items, double transparency)
        {
            if (Application.MainDocument != null && Application.MainDocument.Models != null)
            {
                Application.MainDocument.Models.OverridePermanentTransparency(items, transparency);
            }
        }

        /// <summary>
        /// Also skips null or empty sequences. Count() enumerates the sequence once before
        /// SetHidden enumerates it again, so a lazily built sequence is evaluated twice.
        /// </summary>
        public static void SetModelItemsHidden(IEnumerable<ModelItem> items, bool hiddenFlag)
        {
            if (Application.MainDocument != null && Application.MainDocument.Models != null && items != null && items.Count() > 0)
            {
                Application.MainDocument.Models.SetHidden(items, hiddenFlag);
            }
        }

        /// <summary>
        /// Doubles every single quote so the text can go inside a quoted SQL literal, for example
        /// it's becomes it''s. Null and empty strings are returned unchanged.
        /// </summary>
        public static string EscapeSQL(string text)
        {
            if (!String.IsNullOrEmpty(text))
            {
                text = text.Replace("'", "''");
            }
            return text;
        }

        /// <summary>
        /// Finds the column-visibility row for one panel and column name. The panel enum is written
        /// as its integer value, and the name is written as an escaped, quoted literal. Only the
        /// first row is read; its rowid is parsed as Int32 and widened to long, and the method
        /// gives -1 when there is no row or the value doesn't parse.
        /// </summary>
        public static long GetColumnVisibilityTableRowId(LcTkUtilityViewPanel panel, string columnName)
        {
            using (PelvotorCommand command = DocTakeoff.Database.Value.CreateCommand())
            {
                string sql = string.Format("SELECT rowid FROM {0} WHERE {1} == {2} AND {3} == '{4}'", LcTkUtility.GetDatabaseTableName(LcTkUtility.ColumnVisibilityTableName),
                    LcTkUtility.ColumnVisibilityTablePanelColumnName, (int)panel, LcTkUtility.ColumnVisibilityTableColumnColumnName, EscapeSQL(columnName));
                command.CommandText = sql;

                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read() && reader.FieldCount > 0)
                    {
                        bool conversion_success = false;
                        Int32 rowid_value = -1;
                        conversion_success = Int32.TryParse(reader[0].ToString(), out rowid_value);
                        if (conversion_success)
                        {
                            return rowid_value;
                        }
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Inserts an item row and returns its id. A null WBS becomes empty, an empty name gets the
        /// localised default item name, and a null parent is stored as a null column value. A
        /// negative parent id returns -1 before anything is written. The returned id comes from
        /// CommonUtilities.GetLastInsertRowId, so it reflects this insert only if no other insert
        /// runs in between.
        /// </summary>
        public static long CreateTakeoffItem(PelvotorConnection connection, string WBS, string name, long? parentId)
        {
            if (WBS == null)
            {
                WBS = string.Empty;
            }
            if (String.IsNullOrEmpty(name))
            {
                name = Application.Resources.TryGetString("TakeoffPlugin_Default_Item_Name");
            }

            if (parentId != null && parentId.Value < 0)
            {
                return -1;
            }

            // Each new item gets a random packed ARGB colour from NextRandColor, which
            // GetMaterialbyItemID later parses back as an Int32.
            int color = NextRandColor();
            double transparency = DefaultTransparency;
            // DefaultTransparency is fixed at 0.3, so this range check passes unless that default
            // is changed to something outside 0 to 1.
            if (transparency < 0 || transparency > 1)
            {
                return -1;
            }
            Dictionary<string, string> entity_columns = new Dictionary<string, string>();
            entity_columns.Add(LcTkUtility.ConfigTableWBSColumnName, WBS);
            entity_columns.Add(LcTkUtility.ConfigTableNameColumnName, name);
            entity_columns.Add(LcTkUtility.ConfigTableParentColumnName, parentId != null ? parentId.ToString() : null);
            entity_columns.Add(DocTakeoff.Items.Color.Name, color.ToString());
            // The invariant culture keeps a decimal point, so 0.3 is stored as "0.3" even when the
            // current culture would write "0,3".
            entity_columns.Add(DocTakeoff.Items.Transparency.Name, transparency.ToString(CultureInfo.InvariantCulture));
            entity_columns.Add(LcTkUtility.ItemTableLineThicknessColumnName, DefaultLineThickness.ToString(CultureInfo.InvariantCulture));
            entity_columns.Add(LcTkUtility.ItemTableCountSymbolColumnName, DefaultCountSymbol.ToString());
            entity_columns.Add(LcTkUtility.ItemTableCountSizeColumnName, DefaultCountSize.ToString());

            int conversion_succecess = 0;
            conversion_succecess = DatabaseUtilities.AddEntity(connection, DocTakeoff.Items.DbTableName, entity_columns);           
            return CommonUtilities.GetLastInsertRowId();
        }

        /// <summary>
        /// Works like CreateTakeoffItem, with the same null WBS, default name and negative parent
        /// handling, but writes only the parent, name and WBS columns and adds no material or count
        /// settings.
        /// </summary>
        public static long CreateTakeoffGroup(PelvotorConnection connection, string WBS, string name, long? parentId)
        {
            if (WBS == null)
            {
                WBS = string.Empty;
            }
            if (String.IsNullOrEmpty(name))
            {
                name = Application.Resources.TryGetString("TakeoffPlugin_Default_ItemGroup_Name");
            }

            if (parentId != null && parentId.Value < 0)
            {
                return -1;
            }

            Dictionary<string, string> entity_columns = new Dictionary<string, string>();
            entity_columns.Add(LcTkUtility.ConfigTableParentColumnName, parentId == null ? null : parentId.ToString());
            entity_columns.Add(LcTkUtility.ConfigTableNameColumnName, name);
            entity_columns.Add(LcTkUtility.ConfigTableWBSColumnName, WBS);

            int conversion_succecess = 0;
            conversion_succecess = DatabaseUtilities.AddEntity(connection, DocTakeoff.ItemGroups.DbTableName, entity_columns);
            return CommonUtilities.GetLastInsertRowId();
        }

        /// <summary>
        /// Returns item group ids only when the takeoff selection is purely item groups. Any
        /// selected item, step or step resource gives null, and so does a missing or empty group
        /// selection.
        /// </summary>
        public static List<long> GetActualSelectedItemGroupsID()
        {       
            // MainDocument is checked first because DocTakeoff dereferences
            // Application.MainDocument.
            if (Application.MainDocument == null || DocTakeoff == null)
            {
                return null;
            }
            TakeoffSelection document_selection = DocumentTakeoff.TakeoffInstance(Application.MainDocument).CurrentSelection;
            if (document_selection == null)
            {
                return null;
            }
            TakeoffTableSelection item_group_selection = document_selection.ItemGroups;
           
            TakeoffTableSelection item_selection = document_selection.Items;
            TakeoffTableSelection step_selection = document_selection.Steps;
            TakeoffTableSelection step_resource_selection = document_selection.StepResources;

            if (item_selection != null && item_selection.Count > 0)
            {
                return null;
            }
            if (step_selection != null && step_selection.Count > 0)
            {
                return null;
            }
            if (step_resource_selection != null && step_resource_selection.Count > 0)
            {
                return null;
            }

            if (item_group_selection == null)
            {
                return null;
            }
            if (item_group_selection.Count <= 0)
            {
                return null;
            }
            List<long> selected_item_group_ID = new List<long>();
            // Drops non-positive ids and duplicates while keeping the first-seen order. For
            // example, a selection enumerating 3, 3, 0, 7 gives [3, 7].
            foreach (long id in item_group_selection)
            {
                if (id > 0 && !selected_item_group_ID.Contains(id))
                {
                    selected_item_group_ID.Add(id);
                }
            }
            return selected_item_group_ID;
        }
         
        /// <summary>
        /// Picks the current selection for one takeoff table, reading DocTakeoff.CurrentSelection
        /// again on each call. A table with no branch here gives null.
        /// </summary>
        public static TakeoffTableSelection GetTakeoffTableSelection(LcTkTableEnum table)
        {
            TakeoffTableSelection table_selection = null;
            if (LcTkTableEnum.eITEMS == table)
            {
                table_selection = DocTakeoff.CurrentSelection.Items;
            }
            else if (LcTkTableEnum.eITEM_GROUPS == table)
            {
                table_selection = DocTakeoff.CurrentSelection.ItemGroups;
            }
            else if (LcTkTableEnum.eOBJECTS == table)
            {
                table_selection = DocTakeoff.CurrentSelection.Objects;
            }
            else if (LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE == table)
            {
                table_selection = DocTakeoff.CurrentSelection.ObjectResources;
            }
            else if (LcTkTableEnum.LCTKTABLE_OBJECT_STEP == table)
            {
                table_selection = DocTakeoff.CurrentSelection.ObjectSteps;
            }
            else if (LcTkTableEnum.eRESOURCES == table)
            {
                table_selection = DocTakeoff.CurrentSelection.Resources;
            }
            else if (LcTkTableEnum.eRESOURCE_GROUPS == table)
            {
                table_selection = DocTakeoff.CurrentSelection.ResourceGroups;
            }
            else if (LcTkTableEnum.LcTkTableStep == table)
            {
                table_selection = DocTakeoff.CurrentSelection.Steps;
            }
            else if (LcTkTableEnum.StepResource == table)
            {
                table_selection = DocTakeoff.CurrentSelection.StepResources;
            }
            return table_selection;
        }

        /// <summary>
        /// Turns a drop location into the item or item group that receives the drop. isGroup starts
        /// as true and is cleared for items, steps and step resources. Steps and step resources
        /// resolve to their owning item. If that lookup fails, targetId is -1 while the method
        /// still returns true. A missing or non-positive rawId, or any other table, returns false.
        /// </summary>
        public static bool GetDragDropTarget(LcTkTableEnum rawType, long? rawId, out long? targetId, out bool isGroup)
        {
            targetId = null;
            isGroup = true;
            if (rawId == null || rawId.Value <= 0)
            {
                return false;
            }
            switch(rawType)
            {
                case LcTkTableEnum.StepResource:
                    targetId = GetItemIDbyStepResourceID(rawId.Value);
                    isGroup = false;
                    break;
                case LcTkTableEnum.LcTkTableStep:
                    targetId = GetItemIDbyStepID(rawId.Value);
                    isGroup = false;
                    break;
                case LcTkTableEnum.eITEMS:
                    targetId = rawId;
                    isGroup = false;
                    break;
                case LcTkTableEnum.eITEM_GROUPS:
                    targetId = rawId;
                    isGroup = true;
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first id in the selection's enumeration order, or -1 for a null or empty
        /// selection.
        /// </summary>
        public static long GetFirstIDInTakeoffTableSelection(TakeoffTableSelection table_selection)
        {
            if (table_selection != null && table_selection.Count > 0)
            {
                foreach (long id in table_selection)
                {
                    return id;
                }
            }
            return -1;
        }

        /// <summary>
        /// Resolves a row to its item: an items row is its own item, a step goes through
        /// GetItemIDbyStepID, and a step resource goes through step then item. Non-positive ids and
        /// other tables give -1.
        /// </summary>
        public static long GettheCorrespondingItemID(LcTkTableEnum table, long rowid)
        {
            if (rowid <= 0)
            {
                return -1;
            }

            if (table == LcTkTableEnum.eITEMS)
            {
                return rowid;
            }
            else if (table == LcTkTableEnum.LcTkTableStep)
            {
                return GetItemIDbyStepID(rowid);
            }
            else if (table == LcTkTableEnum.StepResource)
            {
                return GetItemIDbyStepResourceID(rowid);
            }
            return -1;
        }

        /// <summary>
        /// Reads the step id column of one step resource row. It gives -1 for a non-positive input,
        /// a value that doesn't parse, or a parsed id of zero or less.
        /// </summary>
        public static long GetStepIDbyStepResourceID(long stepResourceID)
        {
            if (stepResourceID <= 0)
            {
                return -1;
            }
            string value = DatabaseUtilities.SelectEntity(DocTakeoff.StepResources.DbTableName, stepResourceID, DocTakeoff.StepResources.StepId.Name);
            long result = -1;
            bool parse_success = Int64.TryParse(value, out result);
            if (!parse_success || result <= 0)
            {
                return -1;
            }

            return result;
        }

        /// <summary>
        /// FromArgb with three arguments sets alpha to 255, so the packed value always has its top
        /// byte set and is negative as an Int32. For example, r = g = b = 0 gives 0xFF000000, which
        /// is -16777216.
        /// </summary>
        public static int NextRandColor()
        {
            int r = r_random.Next(0, 255);
            int g = g_random.Next(0, 255);
            int b = b_random.Next(0, 255);
            return System.Drawing.Color.FromArgb(r, g, b).ToArgb();
        }

        /// <summary>
        /// The subquery collects the object step rows that belong to objectID. The outer query then
        /// picks the object resource row that links stepResourceID to one of those object steps.
        /// Only the first row is read, and -1 means no match or a rowid that doesn't parse.
        /// </summary>
        public static long GetObjectResourceID(long stepResourceID, long objectID)
        {
            using (PelvotorCommand command = DocTakeoff.Database.Value.CreateCommand())
            {
                string sql = string.Format("SELECT rowid FROM {0} WHERE {1} == {2} AND {3} in ( SELECT rowid FROM {4} WHERE {5} == {6} )",
                            DocTakeoff.ObjectResources.DbTableName, DocTakeoff.ObjectResources.StepResourceId.Name, stepResourceID, DocTakeoff.ObjectResources.ObjectStepId.Name,
                            DocTakeoff.ObjectSteps.DbTableName, DocTakeoff.ObjectSteps.ObjectId.Name, objectID);

                command.CommandText = sql;

                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read() && reader.FieldCount > 0)
                    {
                        bool conversion_success = false;
                        Int64 rowid_value = -1;
                        conversion_success = Int64.TryParse(reader[0].ToString(), out rowid_value);
                        if (conversion_success)
                        {
                            return rowid_value;
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Gathers the items under the given row (through item groups, recursively when asked),
        /// then reads the saved viewpoint GUIDs of the objects under each item. The HashSet removes
        /// duplicate viewpoints shared by several objects or items.
        /// </summary>
        public static List<Guid> GetAllViewpointsGuid(long id, LcTkTableEnum table_type, bool recursive)
        {
            List<Guid> view_list = new List<Guid>();
            var items_id = new List<long>();
            GetItemsID(id, table_type, ref items_id, recursive);
            HashSet<Guid> viewpoint_ids = new HashSet<Guid>();
            foreach (long entity_id in items_id)
            {
                HashSet<Guid> temp_viewpoints = DatabaseUtilities.SelectGuidsByParentID( LcTkTableEnum.eOBJECTS, entity_id, DocTakeoff.Objects.SavedViewpointId.Name, DocTakeoff.Objects.Parent.Name);
                viewpoint_ids.AddRange(temp_viewpoints);
            }
             // The list takes HashSet enumeration order, which does not follow the order of the
             // items.
             view_list = viewpoint_ids.ToList();
           return view_list;
        }

        /// <summary>
        /// Collects the distinct model item GUIDs of all objects under the items reached from the
        /// given row. An empty list comes back when nothing is found.
        /// </summary>
        public static void GetAllChildrenObjectsGUID(long id, LcTkTableEnum table_type, out List<Guid> objects_guid, bool recursive)
        {
            var items_id = new List<long>();
            GetItemsID(id, table_type, ref items_id, recursive);
            HashSet<Guid> ids = new HashSet<Guid>();
            foreach (long entity_id in items_id)
            {
                HashSet<Guid> temp_ids = GetAllGuidsbyItemID(entity_id);
                ids.AddRange(temp_ids);
            }
            objects_guid = ids.ToList();
        }

        /// <summary>
        /// Rows from the items side (groups, items, steps, step resources, resources) expand to
        /// every object GUID beneath them. Rows from the object side resolve to their single
        /// object, and that object's GUID is added only if it is not Guid.Empty.
        /// </summary>
        public static void AddAllObjectsGUID(long id, LcTkTableEnum table_type, out List<Guid> gotten_objects_GUID, bool recursive = true)
        {
            gotten_objects_GUID = new List<Guid>();
            if (!IsBelongToObjectPane(table_type))
            {
                GetAllChildrenObjectsGUID(id, table_type, out gotten_objects_GUID, recursive);
            }
            else
            {
                // GetReferencedObjectId calls .Value on its parent lookups, so an object step or
                // object resource row whose parent can't be read throws here instead of giving an
                // empty list.
                long objectId = GetReferencedObjectId(table_type, id);
                Guid object_guid = DatabaseUtilities.SelectGuid(LcTkTableEnum.eOBJECTS, objectId, DocTakeoff.Objects.ModelItemId.Name);
                if (object_guid != Guid.Empty)
                {
                    gotten_objects_GUID.Add(object_guid);
                }
            }
        }

        /// <summary>
        /// Appends object row ids item by item with no set. Each item's ids are deduplicated by
        /// GetAllSubEntitiesIDbyParentID, but there is no check across items.
        /// </summary>
        public static void GetAllChildrenObjectsId(long id, LcTkTableEnum table_type, out List<long> objects_id, bool recursive)
        {
            objects_id = new List<long>();
            var items_id = new List<long>();
            GetItemsID(id, table_type, ref items_id, recursive);
            foreach (long entity_id in items_id)
            {
                List<long> ids = GetAllObjectsIDbyItemID(entity_id);
                if (ids != null)
                {
                    objects_id.AddRange(ids);
                }
            }
        }

        /// <summary>
        /// Object rows are returned as they are. Object resource rows first climb to their object
        /// step, and every other table type is then treated as an object step id and climbs to its
        /// object. Both climbs use .Value, so an unresolved parent throws
        /// InvalidOperationException.
        /// </summary>
        public static long GetReferencedObjectId(LcTkTableEnum table, long id)
        {
            if (table == LcTkTableEnum.eOBJECTS)
            {
                return id;
            }

            long stepId = id;
            if (table == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
            {
                stepId = GetReferencedParentId(LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE, id, LcTkTableEnum.LCTKTABLE_OBJECT_STEP).Value;
            }

            return GetReferencedParentId(LcTkTableEnum.LCTKTABLE_OBJECT_STEP, stepId, LcTkTableEnum.eOBJECTS).Value;
        }

        /// <summary>
        /// Asks LcTkTableUtility for the column in childTable that references parentTable, then
        /// reads and parses that column for the given row. It gives null when no column is known or
        /// the value is not a long.
        /// </summary>
        private static long? GetReferencedParentId(LcTkTableEnum childTable, long id, LcTkTableEnum parentTable)
        {
            string columnName = LcTkTableUtility.GetReferenceColumnName(parentTable, childTable);
            if (string.IsNullOrEmpty(columnName))
            {
                return null;
            }

            string strId = DatabaseUtilities.SelectEntity(childTable, id, columnName);
            long result;
            if (long.TryParse(strId, out result))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Accumulates item ids into item_ids and returns that same list. Steps and step resources
        /// add their owning item only when it resolves to a positive id, an item adds itself, and
        /// other table types add nothing.
        /// </summary>
        public static List<long> GetItemsID(long id, LcTkTableEnum table_type, ref List<long> item_ids, bool recursive)
        {
            if (table_type == LcTkTableEnum.LcTkTableStep)
            {
                long item_id = GetItemIDbyStepID(id);
                if (item_id > 0)
                {
                    item_ids.Add(item_id);
                }
            }
            else if (table_type == LcTkTableEnum.StepResource)
            {
                long item_id = GetItemIDbyStepResourceID(id);
                if (item_id > 0)
                {
                    item_ids.Add(item_id);
                }
            }
            else if (table_type == LcTkTableEnum.eITEM_GROUPS)
            {
                // Depth first: subgroups are added before the group's own items. For example,
                // group 1 holding subgroup 2 (with item 5) and item 4 gives [5, 4]. Without
                // recursive, only the direct items of the group are added.
                if (recursive)
                {
                    List<long> sub_item_groups = GetAllItemGroupsIDbyItemGroupID(id);

                    if (sub_item_groups != null && sub_item_groups.Count > 0)
                    {
                        foreach (long sub_item_group_id in sub_item_groups)
                        {
                            GetItemsID(sub_item_group_id, LcTkTableEnum.eITEM_GROUPS, ref item_ids, true);
                        }
                    }
                }

                List<long> sub_items = GetAllItemsIDbyItemGroupID(id);
                if (sub_items != null)
                {
                    item_ids.AddRange(sub_items);
                }
            }
            else if (table_type == LcTkTableEnum.eITEMS)
            {
                item_ids.Add(id);
            }
            return item_ids;
        }
        
        /// <summary>
        /// The objects table's Parent column holds the owning item id. Any value that parses is
        /// returned, with no positivity check, and -1 is given only for a non-positive input or an
        /// unparsable value.
        /// </summary>
        public static long GetItemIDbyObjectID(long objectID)
        {
            if (objectID > 0)
            {
                string value = DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, objectID, DocTakeoff.Objects.Parent.Name);
                long result = -1;
                if (Int64.TryParse(value, out result))
                {
                    return result;
                }
            }
            return -1;
        }

        /// <summary>
        /// Reads the item id column of the step row. It gives -1 for a non-positive input, an
        /// unparsable value, or a parsed id that is not positive.
        /// </summary>
        public static long GetItemIDbyStepID(long stepID)
        {
            if (stepID <= 0)
            {
                return -1;
            }
            string value = DatabaseUtilities.SelectEntity(DocTakeoff.Steps.DbTableName, stepID, DocTakeoff.Steps.ItemId.Name);
            long result = -1;
            bool parse_success = Int64.TryParse(value, out result);
            if (!parse_success || result <= 0)
            {
                return -1;
            }

            return result;
        }

        /// <summary>
        /// Climbs two links, step resource to step and step to item, and stops with -1 at the first
        /// link that fails.
        /// </summary>
        public static long GetItemIDbyStepResourceID(long stepResourceID)
        {
            if (stepResourceID <= 0)
            {
                return -1;
            }
            long step_id = GetStepIDbyStepResourceID(stepResourceID);
            if (step_id <= 0)
            {
                return -1;
            }
            long item_id = GetItemIDbyStepID(step_id);
            if (item_id <= 0)
            {
                return -1;
            }
            return item_id;
        }

        /// <summary>
        /// The items table's Parent column points at the owning item group, so this returns the
        /// direct items of the group. The result is null, not empty, when the group has none.
        /// </summary>
        private static List<long> GetAllItemsIDbyItemGroupID(long itemGroupID)
        {
            return GetAllSubEntitiesIDbyParentID(LcTkTableEnum.eITEMS, itemGroupID, DocTakeoff.Items.RowId.Name, DocTakeoff.Items.Parent.Name);
        }

        /// <summary>
        /// Item groups nest through their Parent column, so this returns only the direct subgroups.
        /// GetItemsID recurses over them.
        /// </summary>
        private static List<long> GetAllItemGroupsIDbyItemGroupID(long itemGroupID)
        {
            return GetAllSubEntitiesIDbyParentID(LcTkTableEnum.eITEM_GROUPS, itemGroupID, DocTakeoff.ItemGroups.RowId.Name, DocTakeoff.ItemGroups.Parent.Name);
        }

        private static List<long> GetAllObjectsIDbyItemID(long itemID)
        {
            return GetAllSubEntitiesIDbyParentID(LcTkTableEnum.eOBJECTS, itemID, DocTakeoff.Objects.RowId.Name, DocTakeoff.Objects.Parent.Name);
        }

        /// <summary>
        /// Returns the distinct model item GUIDs of the objects whose Parent column is the given
        /// item.
        /// </summary>
        private static HashSet<Guid> GetAllGuidsbyItemID(long itemID)
        {
            return DatabaseUtilities.SelectGuidsByParentID(LcTkTableEnum.eOBJECTS, itemID, DocTakeoff.Objects.ModelItemId.Name, DocTakeoff.Objects.Parent.Name);
        }

        /// <summary>
        /// Names the column that links a child row to its parent for the three object-side tables.
        /// Any other table gives null.
        /// </summary>
        public static string GetParentColumnNameInChildrenTable(LcTkTableEnum children_table_name)
        {
            string parent_column_name = null;
            if (LcTkTableEnum.eOBJECTS == children_table_name)
            {
                parent_column_name = DocTakeoff.Objects.Parent.Name;
            }
            else if (LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE == children_table_name)
            {
                parent_column_name = DocTakeoff.ObjectResources.StepResourceId.Name;
            }
            else if (LcTkTableEnum.LCTKTABLE_OBJECT_STEP == children_table_name)
            {
                parent_column_name = DocTakeoff.ObjectSteps.StepId.Name;
            }
            return parent_column_name;
        }

        /// <summary>
        /// Selects subEntityIDName from every row whose ParentIDName equals parentID. Values that
        /// are unparsable, non-positive or duplicate are dropped, for example "4", "4", "x", "0",
        /// "9" gives [4, 9]. The result is null instead of an empty list when the query returns no
        /// rows.
        /// </summary>
        public static List<long> GetAllSubEntitiesIDbyParentID(LcTkTableEnum subEntityType, long parentID, string subEntityIDName, string ParentIDName)
        {
            List<long> children_ids = null;
 
            List<string> subEntitieIDs = DatabaseUtilities.SelectEntity(subEntityType, subEntityIDName, ParentIDName, parentID);
            if (subEntitieIDs != null && subEntitieIDs.Count > 0)
            {
                children_ids = new List<long>();
                foreach (string id in subEntitieIDs)
                {
                    long rowId = -1;
                    if (Int64.TryParse(id, out rowId) && rowId > 0 && !children_ids.Contains(rowId))
                    {
                        children_ids.Add(rowId);
                    }
                }
            }
            return children_ids;
        }

        /// <summary>
        /// Finds the row that represents an object under a given parent. Under items and item
        /// groups that row is the object itself. Under a step it is the object step that joins the
        /// object and the step, and under a step resource it is the matching object resource. Other
        /// parent types give -1.
        /// </summary>
        public static long GetEquivalentRowIDbyObjectIDAndParentId(long objectID, LcTkTableEnum parentType, long parentId)
        {
            if (LcTkTableEnum.eITEMS == parentType || LcTkTableEnum.eITEM_GROUPS == parentType)
            {
                return objectID;
            }
            else if (LcTkTableEnum.LcTkTableStep == parentType)
            {
                return GetObjectStepIdByObjectIdAndStepId(objectID, parentId);
            }
            else if (LcTkTableEnum.StepResource == parentType)
            {
                return GetObjectResourceIdByObjectIdAndStepResourceId(objectID, parentId);
            }

            return -1;
        }

        /// <summary>
        /// Gives null when no document or model tree is available or the GUID is empty. Otherwise
        /// it returns the matching query over every model item, which can yield several instances
        /// or none.
        /// </summary>
        public static IEnumerable<ModelItem> FindModelItemByGUID(Guid modelItemGUID)
        {
            if (Application.MainDocument == null || Application.MainDocument.Models == null || Application.MainDocument.Models.RootItemDescendantsAndSelf == null)
            {
                return null;
            }
            if (modelItemGUID == Guid.Empty)
            {
                return null;
            }

            return Application.MainDocument.Models.RootItemDescendantsAndSelf.WhereInstanceGuid(modelItemGUID);
        }

        /// <summary>
        /// Matches every GUID in one pass over the whole model tree. It assumes a main document
        /// with models is open, since nothing here checks for null.
        /// </summary>
        public static List<ModelItem> FindModelItemsbyGUIDs(List<Guid> object_guid_list)
        {
            List<ModelItem> find_model_item_list = new List<ModelItem>();
            find_model_item_list.AddRange(EnumerableModelItemHelper.WhereInstanceGuid(Application.MainDocument.Models.RootItemDescendantsAndSelf, object_guid_list));
            return find_model_item_list;
        }
        
        /// <summary>
        /// Adds the found model items to the document's current selection, and leaves the selection
        /// untouched when none match.
        /// </summary>
        public static void AddToModelItemsSelections(List<Guid> object_guid_list)
        {
            List<ModelItem> find_model_item_list = FindModelItemsbyGUIDs(object_guid_list);
            if (find_model_item_list.Count > 0)
            {
                Application.MainDocument.CurrentSelection.AddRange(find_model_item_list);
            }
        }

        /// <summary>
        /// Splits the deleted GUIDs into those no object row references any more, whose materials
        /// are simply reset, and those some remaining object still uses. For each of the latter,
        /// the colours and transparencies of the items that still own objects on it are compared
        /// with the model item's current permanent material. If any item matches, the material is
        /// left alone; otherwise the last item's material is applied, or the material is reset when
        /// none can be read.
        /// </summary>
        public static void UpdateModelItemMaterialAfterDeleteTakeoffObjects(ICollection<Guid> deleted_objects_GUID)
        {
            if (deleted_objects_GUID == null)
            {
                return;
            }
            if (deleted_objects_GUID.Count <= 0)
            {
                return;
            }

            //{{ 1. Reset the material of all removed items. 
            // deep copy for removed guids
            HashSet<Guid> removed_guids = new HashSet<Guid>(deleted_objects_GUID);
            // Collects deleted GUIDs that still appear in the objects table. Moving each one out
            // of removed_guids leaves removed_guids holding only the GUIDs with no remaining
            // object.
            HashSet<Guid> existing_guids = new HashSet<Guid>();

            // existing guids;
            string sql = string.Format("Select {0} From {1} Where {0} is not null", DocTakeoff.Objects.ModelItemId.Name, DocTakeoff.Objects.DbTableName);
            using (PelvotorCommand command = DocTakeoff.Database.Value.CreateCommand())
            {
                command.CommandText = sql;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (reader[0] is DBNull)
                        {
                            continue;
                        }
                        // The direct cast assumes the model item id column comes back from the
                        // reader as a Guid value.
                        Guid guid_value = (Guid)reader[0];
                        if (removed_guids.Contains(guid_value))
                        {
                            removed_guids.Remove(guid_value);
                            existing_guids.Add(guid_value);
                        }
                    }
                }
            }

            // Every model item instance matching a GUID that is no longer referenced gets its
            // permanent colour and transparency overrides cleared together.
            IEnumerable<ModelItem> deleted_model_item = EnumerableModelItemHelper.WhereInstanceGuid(Application.MainDocument.Models.RootItemDescendantsAndSelf, removed_guids);
            Application.MainDocument.Models.ResetPermanentMaterials(deleted_model_item);
            // }}

            // {{ 2. For the still existing guids, should use their original material.
            foreach (Guid guid in existing_guids)
            {
                IEnumerable<ModelItem> find_model_items = FindModelItemByGUID(guid);
                if (find_model_items == null)
                {
                    continue;
                }
                // Only the first non-null instance with this GUID is used to read the current
                // material, but later overrides and resets apply to all instances found.
                ModelItem model_item = GetFirstModelItem(find_model_items);
                if (model_item == null)
                {
                    continue;
                }
               
                Color original_color = null;
                double original_transparency = 0.0;
                // original_success is true only when the item's geometry yields exactly one colour
                // and transparency pair. Otherwise the comparison below never matches, so a valid
                // item material is always applied.
                bool original_success = GetGuidModelItemMaterial(model_item, out original_color, ref original_transparency);
                
                // check if this guid has takeoff objects.
                List<string> sameGuidResults = DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, DocTakeoff.Objects.RowId.Name, DocTakeoff.Objects.ModelItemId.Name, guid);
                // Reached when no object row has this GUID by the time of this query, even though
                // it was present during the scan above. The material is then reset as for removed
                // GUIDs.
                if (sameGuidResults == null || sameGuidResults.Count <= 0)
                {
                    Application.MainDocument.Models.ResetPermanentMaterials(find_model_items);
                    continue;
                }

                // tkMaterialOccurred records whether any owning item had a readable material, and
                // changeFlag is cleared once such a material equals the current one.
                bool tkMaterialOccurred = false;
                bool changeFlag = true;
                Color pre_color = null;
                double pre_transparency = 0.0;
                foreach (string sameGuidResult in sameGuidResults)
                {
                    long rowid = -1;
                    if (!Int64.TryParse(sameGuidResult, out rowid) || rowid <= 0)
                    {
                        continue;
                    }

                    long itemID = GetItemIDbyObjectID(rowid);

                    int color_int_value = 0;
                    double transparency = 0.0;
                    bool material_success = GetMaterialbyItemID(itemID, ref color_int_value, ref transparency);
                    if ( material_success)
                    {
                        // Items store colour as a packed ARGB integer; the alpha byte is dropped
                        // and R, G and B are turned into a Pelvotor colour for the comparison.
                        System.Drawing.Color color = System.Drawing.Color.FromArgb(color_int_value);
                        Color nw_color =  Color.FromByteRGB(color.R, color.G, color.B);
                        tkMaterialOccurred = true;
                        // Colour channels and transparency must each be within ZeroValue, so in
                        // practice equality is exact. For example, an item with colour 255, 0, 0
                        // and transparency 0.3 matches a current material of 255, 0, 0 and 0.3.
                        if (original_success && EqualNWColor(nw_color, original_color) 
                            && Math.Abs(transparency - original_transparency) <= ZeroValue)
                        {
                            changeFlag = false;
                            break;
                        }
                        // Items are visited in row order, so when nothing matches, the last
                        // readable item's material wins.
                        pre_color = nw_color;
                        pre_transparency = transparency;
                    }
                }
                // If no owning item gave a readable material, the overrides are cleared, in the
                // same way as for a GUID no object references.
                if (tkMaterialOccurred)
                {
                    if (changeFlag)
                    {
                        if (pre_color != null && IsValidTransparency(pre_transparency))
                        {
                            Application.MainDocument.Models.OverridePermanentColor(find_model_items, pre_color);
                            Application.MainDocument.Models.OverridePermanentTransparency(find_model_items, pre_transparency);
                        }
                        else
                        {
                            Application.MainDocument.Models.ResetPermanentMaterials(find_model_items);
                        }
                    }
                }
                else
                {
                    Application.MainDocument.Models.ResetPermanentMaterials(find_model_items);
                }
            }
            // }}
        }

        /// <summary>
        /// Acts only when takeoff-hidden or others-hidden mode is on. A GUID that some object still
        /// references keeps its hidden state. Otherwise its model items are unhidden only in
        /// takeoff-hidden mode, and is_others_hidden on its own changes nothing.
        /// </summary>
        public static void UpdateModelItemHiddenStatusAfterDeleteTakeoffObjects(ICollection<Guid> deleted_objects_GUID, bool is_takeoff_hidden, bool is_others_hidden)
        {
            if (!is_takeoff_hidden && !is_others_hidden)
            {
                return;
            }

            foreach (Guid guid in deleted_objects_GUID)
            {
                // still has takeoff object for this guid, then keep its hidden status
                if (DatabaseUtilities.IsTableContainsValue(LcTkTableEnum.eOBJECTS, DocTakeoff.Objects.ModelItemId.Name, guid))
                {
                    continue;
                }

                IEnumerable<ModelItem> find_model_items = FindModelItemByGUID(guid);
                if (find_model_items == null)
                {
                    continue;
                }
                
                // if does not have any takeoff object but hidden by takeoff, should set model item to unhidden
                if (is_takeoff_hidden)
                {
                     // Each instance found for the GUID is unhidden, not just the first one.
                     SetModelItemsHidden(find_model_items, false);
                }
            }
        }


        /// <summary>
        /// For item groups, any subgroup makes the answer false before objects are looked at.
        /// Resources and resource groups always give false. Otherwise the row's id column is
        /// expanded without recursion into items, and true comes from the first item that some
        /// object row has as its Parent.
        /// </summary>
        public static bool CheckIfParentEntityContainsObjects(DataRow row, LcTkTableEnum entityType)
        {
            if (entityType == LcTkTableEnum.eITEM_GROUPS)
            {
                List<long> ids = GetAllSubEntitiesIDbyParentID(entityType, (long)row[DocTakeoff.ItemGroups.RowId.Name], DocTakeoff.ItemGroups.RowId.Name, DocTakeoff.ItemGroups.Parent.Name);
                if (ids != null && ids.Count > 0)
                {
                    return false;
                }
            }
            if (entityType == LcTkTableEnum.eRESOURCES || entityType == LcTkTableEnum.eRESOURCE_GROUPS)
            {
                return false;
            }
           
            // The direct cast needs the id column to hold a boxed long; a different numeric type
            // throws InvalidCastException.
            long parent_id = (long)row[LcTkUtility.ConfigTableIDColumnName];
            List<long> item_ids = new List<long>();
            GetItemsID(parent_id, entityType, ref item_ids, false);

            if (item_ids.Count < 1)
            {
                return false;
            }
            foreach (long id in item_ids)
            {
                if (DatabaseUtilities.IsTableContainsValue(LcTkTableEnum.eOBJECTS, DocTakeoff.Objects.Parent.Name, id))
                {
                    return true;
                }
            }
            return false;           
        }

        /// <summary>
        /// Treats every table other than the six items-side and resources-side tables listed here
        /// as part of the object pane, for example objects, object steps and object resources.
        /// </summary>
        public static bool IsBelongToObjectPane(LcTkTableEnum entityType)
        {
            bool result = true;
            if (entityType == LcTkTableEnum.eITEM_GROUPS || entityType == LcTkTableEnum.eITEMS || entityType == LcTkTableEnum.LcTkTableStep || entityType == LcTkTableEnum.StepResource || entityType == LcTkTableEnum.eRESOURCES || entityType == LcTkTableEnum.eRESOURCE_GROUPS)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Resolves the row to its object, reads that object's sheet column as a long and maps it
        /// to a sheet GUID through DocTakeoff.SheetIds. It gives Guid.Empty for a non-positive id
        /// or an unparsable sheet value.
        /// </summary>
        public static System.Guid GetSheetGuidByIDAndType(long id, LcTkTableEnum entityType)
        {
            // get object id from id, type
            long objectId = 0;
            Guid sheet_id = System.Guid.Empty;
            if (id <= 0)
            {
                return System.Guid.Empty;
            }
            long rowId = GetReferencedObjectId(entityType,id);

            if (Int64.TryParse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, rowId, DocTakeoff.Objects.SheetId.Name), out objectId))
            {
                sheet_id = DocTakeoff.SheetIds.GetSheetId(objectId);
            }
            return sheet_id;

        }

        /// <summary>
        /// The foreach casts each element to DataRowView, so an element of any other type throws
        /// InvalidCastException. The rows keep the selection order.
        /// </summary>
        public static List<DataRow> GetRowsFromRowViews(ReadOnlyCollection<object> selectedRowViews)
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (DataRowView rowView in selectedRowViews)
            {
                rows.Add(rowView.Row);
            }
            return rows;
        }

        #region Private
        /// <summary>
        /// Reads an item's stored colour and transparency, and returns true only when both parse.
        /// On failure the ref values may already have been overwritten by TryParse.
        /// </summary>
        private static bool GetMaterialbyItemID(long itemID, ref int colorInt, ref double transparency)
        {
            if (itemID > 0)
            {
                string colorValue = DatabaseUtilities.SelectEntity(LcTkTableEnum.eITEMS, itemID, DocTakeoff.Items.Color.Name);
                string transparencyValue = DatabaseUtilities.SelectEntity(LcTkTableEnum.eITEMS, itemID, DocTakeoff.Items.Transparency.Name);
                if (Int32.TryParse(colorValue, out colorInt) &&  Double.TryParse(transparencyValue, out transparency))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the object step row that joins objectId with stepId. ExecuteSql gives -1 when
        /// there is none.
        /// </summary>
        private static long GetObjectStepIdByObjectIdAndStepId(long objectId, long stepId)
        {
            string sql = "SELECT {0} FROM {1} WHERE {2} == {3} AND {4} == {5}";
            ObjectStepTable objectStepsTable = DocTakeoff.ObjectSteps;
            string object_step_sql = string.Format(sql, objectStepsTable.RowId.Name, objectStepsTable.DbTableName, objectStepsTable.ObjectId.Name, objectId, objectStepsTable.StepId.Name, stepId);
            return ExecuteSql(object_step_sql);


        }

        /// <summary>
        /// The inner select collects the object's object steps, and the outer select picks the
        /// object resource on one of them that points at stepResourceId.
        /// </summary>
        private static long GetObjectResourceIdByObjectIdAndStepResourceId(long objectId, long stepResourceId)
        {
            // get the object step id
            string sql = "SELECT {0} FROM {1} WHERE {2} == {3} AND {4} in (select {5} FROM {6} WHERE {7} == {8})";
            ObjectStepTable objectStepsTable = DocTakeoff.ObjectSteps;
            ObjectResourceTable objectResourcesTable = DocTakeoff.ObjectResources;
            string object_resource_sql = string.Format(sql, objectResourcesTable.RowId.Name, objectResourcesTable.DbTableName, objectResourcesTable.StepResourceId.Name, stepResourceId, objectResourcesTable.ObjectStepId.Name, 
                objectStepsTable.RowId.Name, objectStepsTable.DbTableName, objectStepsTable.ObjectId.Name, objectId);
            return ExecuteSql(object_resource_sql);
        }

        /// <summary>
        /// Returns the first column of the first row cast to long, or -1 when the query gives no
        /// rows.
        /// </summary>
        private static long ExecuteSql(string sql)
        {         
            using (PelvotorCommand command = DocTakeoff.Database.Value.CreateCommand())
            {
                command.CommandText = sql;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    long rowid = -1;
                    if (reader.Read())
                    {
                        rowid = (long)reader[0];
                    }
                    return rowid;
                }
            }
        }

        /// <summary>
        /// Gives false for an empty instance GUID. Otherwise it succeeds only when the item's
        /// geometry yields exactly one material with a non-null colour and a transparency between 0
        /// and 1, and that material is copied out.
        /// </summary>
        private static bool GetGuidModelItemMaterial(ModelItem guid_model_item, out Color color, ref double transparency)
        {
            color = null;
            if (guid_model_item.InstanceGuid == Guid.Empty)
            {
                return false;
            }

            // get original material info.
            if (guid_model_item != null)
            {
                List<KeyValuePair<Color, double>> modelItemMaterialList = new List<KeyValuePair<Color, double>>();
                GetModelItemMaterials(guid_model_item, ref modelItemMaterialList);
                if (modelItemMaterialList != null && 1 == modelItemMaterialList.Count)
                {
                    if (modelItemMaterialList[0].Key != null && IsValidTransparency(modelItemMaterialList[0].Value))
                    {
                        color = modelItemMaterialList[0].Key;
                        transparency = modelItemMaterialList[0].Value;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Leaf items with geometry contribute their permanent colour and transparency, unless
        /// their active colour and transparency already match an entry in the list. Items without
        /// geometry recurse into their children, so a container collects materials from all its
        /// descendant geometry.
        /// </summary>
        private static void GetModelItemMaterials(ModelItem model_item, ref List<KeyValuePair<Color, double>> material_list)
        {
            if (model_item == null)
            {
                return;
            }
            if (model_item.HasGeometry && model_item.Geometry != null)
            {
                if (!ContainMaterialinMaterialList(model_item.Geometry.ActiveColor, model_item.Geometry.ActiveTransparency, material_list))
                {
                    KeyValuePair<Color, double> material = new KeyValuePair<Color, double>(model_item.Geometry.PermanentColor, model_item.Geometry.PermanentTransparency);
                    material_list.Add(material);
                }
            }
            else if (model_item.Children != null)
            {
                foreach (ModelItem item in model_item.Children)
                {
                    GetModelItemMaterials(item, ref material_list);
                }
            }
        }

        /// <summary>
        /// Reports whether the list already has an entry whose colour and transparency match within
        /// ZeroValue. An empty or null list gives false.
        /// </summary>
        private static bool ContainMaterialinMaterialList(Color nw_color, double transparency, List<KeyValuePair<Color, double>> material_list)
        {
            if (material_list == null || material_list.Count <= 0)
            {
                return false;
            }
            foreach (KeyValuePair<Color, double> material in material_list)
            {
                if (EqualNWColor(nw_color, material.Key) && Math.Abs(transparency - material.Value) <= ZeroValue)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts the non-null entries, and gives 0 for a null sequence.
        /// </summary>
        private static int GetNumModelItems(IEnumerable<ModelItem> model_items)
        {
            if (model_items == null)
            {
                return 0;
            }
            int nonNullCount = 0;
            foreach (ModelItem item in model_items)
            {
                if (item != null)
                {
                    nonNullCount++;
                }
            }
            return nonNullCount;
        }

        /// <summary>
        /// Returns the first non-null model item, or null for a null sequence or one with no
        /// non-null entries.
        /// </summary>
        private static ModelItem GetFirstModelItem(IEnumerable<ModelItem> model_items)
        {
            if (model_items == null)
            {
                return null;
            }
            foreach (ModelItem item in model_items)
            {
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Accepts the closed range 0 to 1, so both 0 and 1 pass.
        /// </summary>
        private static bool IsValidTransparency(double transparency)
        {
            if (transparency >= 0 && transparency <= 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The first test handles the same reference and two nulls. After that, one null gives
        /// false, and otherwise each channel must differ by at most ZeroValue.
        /// </summary>
        private static bool EqualNWColor(Color color1, Color color2)
        {
            if (color1 == color2)
            {
                return true;
            }
            if (color1 == null || color2 == null)
            {
                return false;
            }
            if (Math.Abs(color1.R - color2.R) <= ZeroValue && Math.Abs(color1.G - color2.G) <= ZeroValue && Math.Abs(color1.B - color2.B) <= ZeroValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tolerance for colour channel and transparency comparisons.
        /// </summary>
        private static double ZeroValue { get { return 1e-06; } }

        /// <summary>
        /// Evaluated on every use, so it always reflects the current main document, and it throws
        /// if there is no main document.
        /// </summary>
        private static Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff DocTakeoff { get { return Application.MainDocument.GetTakeoff(); } }
        #endregion

        #region Public Fields
        /// <summary>
        /// Defaults written into every item created by CreateTakeoffItem, with transparency on the
        /// same 0 to 1 scale that IsValidTransparency checks.
        /// </summary>
        public static double DefaultTransparency { get { return 0.3; } }
        public static double DefaultLineThickness { get { return 0.1; } }
        public static double DefaultCountSize { get { return 1.0; } }
        public static int DefaultCountSymbol { get { return 1; } }

        #endregion
    }
}
