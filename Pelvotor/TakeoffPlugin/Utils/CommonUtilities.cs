/*
 * Static helpers that read and write takeoff records in the main document's takeoff database,
 * through DatabaseUtilities and direct SQL commands. Lookups follow the fixed links between tables
 * (object resource to object step to object to item to item group, and step resource to resource
 * to resource group) to derive names, breakdown-structure paths, inherited formula and unit
 * values, and the next free breakdown number for a row id. Inheritance climbs TableInheritedMap
 * and keeps going up while the value found is null. Variable-name vectors used for formula parsing
 * are cached per table until Initialize clears them. New rows are inserted and their ids are read
 * at once with GetLastInsertRowId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Utilities;
using System.Text;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
	public class CommonUtilities
	{
        /// <summary>
        /// Cache of formula variable names per table. GetVariableVector fills it lazily and only
        /// Initialize empties it, so a change to a table's variables is seen only after Initialize
        /// has been called.
        /// </summary>
        private static Dictionary<LcTkTableEnum, LcUConstWCharPtrVector> m_variable_dic = new Dictionary<LcTkTableEnum, LcUConstWCharPtrVector>();
        /// <summary>
        /// Empty name list given to the parser for constant expressions, so no table variables are
        /// offered when such a formula is parsed.
        /// </summary>
        private static LcUConstWCharPtrVector EmptyVariableVector = new LcUConstWCharPtrVector();

        /// <summary>
        /// Tells where a formula, unit or description value came from: inherited from a parent row,
        /// stored on the row itself, or fixed by the variable definition.
        /// </summary>
        public enum InheritedTypeEnum
        {
            Inherit,
            Override,
            Fixed
        }
        
        /// <summary>
        /// Built on the first read of TableDisplayRelationMap and reused after that.
        /// </summary>
        private static Dictionary<LcTkTableEnum, LcTkTableEnum> m_table_display_relation_map;

        /// <summary>
        /// Child-to-parent links used for value inheritance: an object resource inherits from a
        /// step resource, a step resource from a resource, an object step from a step and an object
        /// from an item. Every read builds a new dictionary, so callers get their own copy and each
        /// lookup pays for the allocation.
        /// </summary>
        public static Dictionary<LcTkTableEnum, LcTkTableEnum> TableInheritedMap
        {
            get
            {
                Dictionary<LcTkTableEnum, LcTkTableEnum> table_inherited_map = new Dictionary<LcTkTableEnum, LcTkTableEnum>();
                table_inherited_map.Add(LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE, LcTkTableEnum.StepResource);
                table_inherited_map.Add(LcTkTableEnum.StepResource, LcTkTableEnum.eRESOURCES);
                table_inherited_map.Add(LcTkTableEnum.LCTKTABLE_OBJECT_STEP, LcTkTableEnum.LcTkTableStep);
                table_inherited_map.Add(LcTkTableEnum.eOBJECTS, LcTkTableEnum.eITEMS);
                return table_inherited_map;
            }
        }

		/// <summary>
		/// Maps each item-side or resource-side table to the table shown alongside it. Resources
		/// and resource groups map to INVALID, meaning they have no related display table.
		/// </summary>
		public static Dictionary<LcTkTableEnum, LcTkTableEnum> TableDisplayRelationMap
		{
			get
			{
				if(m_table_display_relation_map == null)
				{
					m_table_display_relation_map = new Dictionary<LcTkTableEnum, LcTkTableEnum>();
					m_table_display_relation_map.Add(LcTkTableEnum.eITEM_GROUPS, LcTkTableEnum.eOBJECTS);
					m_table_display_relation_map.Add(LcTkTableEnum.eITEMS, LcTkTableEnum.eOBJECTS);
					m_table_display_relation_map.Add(LcTkTableEnum.LcTkTableStep, LcTkTableEnum.LCTKTABLE_OBJECT_STEP);
					m_table_display_relation_map.Add(LcTkTableEnum.StepResource, LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE);
					m_table_display_relation_map.Add(LcTkTableEnum.eRESOURCES, LcTkTableEnum.INVALID);
					m_table_display_relation_map.Add(LcTkTableEnum.eRESOURCE_GROUPS, LcTkTableEnum.INVALID);
				}
			
				return m_table_display_relation_map;
			}
		}

		/// <summary>
		/// Looked up through Application.MainDocument on every use, so it follows whichever
		/// document is the main one at the time of the call.
		/// </summary>
		private static DocumentTakeoff DocTakeoff
		{
			get { return Application.MainDocument.GetTakeoff(); }
		}

		/// <summary>
		/// Reads the row's parent column as text. A null or empty value means there is no parent
		/// and gives -1 and false. A value that is not numeric makes long.Parse throw.
		/// </summary>
		private static bool GetParent(long id, LcTkTableEnum table, out long parent)
		{
			string strParent = DatabaseUtilities.SelectEntity(table, id, LcTkUtility.ConfigTableParentColumnName);

			if (string.IsNullOrEmpty(strParent))
			{
				parent = -1;
				return false;
			}

			parent = long.Parse(strParent);
			return true;
		}

		/// <summary>
		/// Maps a row to the row whose breakdown-structure column describes it, and names that
		/// column: WBS for item-side tables, RBS for resource-side ones. A step resource resolves
		/// to its resource. An object resource takes two hops, through its object step, to the
		/// object. An object step goes to its object. Objects, items, item groups, resources and
		/// resource groups stand for themselves. Any other table, such as a step, returns false
		/// with INVALID and -1.
		/// </summary>
		private static bool GetRelationOfBS(LcTkTableEnum table, long id, out LcTkTableEnum relationTable, out long relationID, out string typeBS)
		{
			bool gotRelationTable = false;
			relationTable = LcTkTableEnum.INVALID;
			relationID = -1;
			// WBS is the default; only the resource-side branches switch it to RBS.
			typeBS = LcTkUtility.ConfigTableWBSColumnName;

			if (table == LcTkTableEnum.StepResource)
			{
				relationTable = LcTkTableEnum.eRESOURCES;
				string stepResourceID = DatabaseUtilities.SelectEntity(table, id, DocTakeoff.StepResources.ResourceId.Name);
				relationID = long.Parse(stepResourceID);
				gotRelationTable = true;
				typeBS = LcTkUtility.ConfigTableRBSColumnName;
			}
			else if (table == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
			{
				relationTable = LcTkTableEnum.eOBJECTS;
				string objectStepId = DatabaseUtilities.SelectEntity(table, id, DocTakeoff.ObjectResources.ObjectStepId.Name);
				// Example: object resource 12 points to object step 7; reading object step 7's
				// object id, say 40, gives eOBJECTS row 40.
				string objectId = DatabaseUtilities.SelectEntity(LcTkTableEnum.LCTKTABLE_OBJECT_STEP, long.Parse(objectStepId), DocTakeoff.ObjectSteps.ObjectId.Name);
				relationID = long.Parse(objectId);
				gotRelationTable = true;
			}
			else if (table == LcTkTableEnum.LCTKTABLE_OBJECT_STEP)
			{
				relationTable = LcTkTableEnum.eOBJECTS;
				string objectId = DatabaseUtilities.SelectEntity(table, id, DocTakeoff.ObjectSteps.ObjectId.Name);
				relationID = long.Parse(objectId);
				gotRelationTable = true;
			}
			else if (table == LcTkTableEnum.eOBJECTS || table == LcTkTableEnum.eITEMS || table == LcTkTableEnum.eITEM_GROUPS)
			{
				relationTable = table;
				relationID = id;
				gotRelationTable = true;
			}
			else if (table == LcTkTableEnum.eRESOURCE_GROUPS || table == LcTkTableEnum.eRESOURCES)
			{
				relationTable = table;
				relationID = id;
				gotRelationTable = true;
				typeBS = LcTkUtility.ConfigTableRBSColumnName;
			}

			return gotRelationTable;
		}
        
        /// <summary>
        /// Convenience overload for callers that do not need to know which table and row supplied
        /// the value.
        /// </summary>
        public static bool GetInheritedFieldsValue(LcTkTableEnum table, long id, string fieldName, out string fieldValue)
        {
            LcTkTableEnum inheritedTable;
            long inheritedId;
            return GetInheritedFieldsValue(table, id, fieldName, out fieldValue, out inheritedTable, out inheritedId);
        }

        /// <summary>
        /// Climbs TableInheritedMap one level at a time. It reads the child's reference column to
        /// get the parent id, then reads the field on that parent. If the parent's value is null,
        /// it recurses from the parent, so for an object resource the search can run object
        /// resource, then step resource, then resource. Returns false when the table has no parent
        /// in the map or the reference id is negative. On success, inheritedTable and inheritedId
        /// name the row that supplied the value.
        /// </summary>
        public static bool GetInheritedFieldsValue(LcTkTableEnum table, long id, string fieldName, out string fieldValue, out LcTkTableEnum inheritedTable, out long inheritedId)
        {
            bool getInheritedValue = false;         

            inheritedTable = LcTkTableEnum.INVALID;
            string columnName = string.Empty;
            inheritedId = -1;
            fieldValue = string.Empty;

			if (TableInheritedMap.TryGetValue(table, out inheritedTable))
			{
				columnName = LcTkTableUtility.GetReferenceColumnName(inheritedTable, table);
				// The child row must hold a numeric reference; long.Parse throws on an empty or
				// non-numeric value.
				inheritedId = long.Parse(DatabaseUtilities.SelectEntity(table, id, columnName));

				if (inheritedId >= 0)
				{
					fieldValue = DatabaseUtilities.SelectEntity(inheritedTable, inheritedId, fieldName);
					// Only null means the parent has no value of its own, which sends the search
					// one level higher. An empty string counts as a value that was found.
					if (fieldValue == null)
					{
						return GetInheritedFieldsValue(inheritedTable, inheritedId, fieldName, out fieldValue, out inheritedTable, out inheritedId);
					}
					getInheritedValue = true;
				}
			}
			return getInheritedValue;
        }

        /// <summary>
        /// Batch form for callers that only need the filled dictionary.
        /// </summary>
        private static bool GetInheritedFieldsValue(LcTkTableEnum table, long id, Dictionary<string, string> record_cache, ref Dictionary<string, string> fieldValues)
        {
            LcTkTableEnum inheritedTable;
            long inheritedId;
            return GetInheritedFieldsValue(table, id, record_cache, ref fieldValues, out inheritedTable, out inheritedId);
        }

		/// <summary>
		/// Batch inheritance. The keys of fieldValues name the fields to resolve, and the
		/// dictionary receives their values. The parent id comes from record_cache, the child row
		/// already fetched, so only the parent row is queried, once, for all fields. Fields still
		/// null there are collected in unfoundValues and resolved by recursing with the parent's
		/// row as the new cache, then copied back. Returns false when no fields are requested, the
		/// table has no parent in the map, the reference column is missing from the cache or the id
		/// is negative.
		/// </summary>
		private static bool GetInheritedFieldsValue(LcTkTableEnum table, long id, Dictionary<string, string> record_cache, ref Dictionary<string, string> fieldValues, out LcTkTableEnum inheritedTable, out long inheritedId)
		{
			inheritedTable = LcTkTableEnum.INVALID;
			string columnName = string.Empty;
			inheritedId = -1;

			if (fieldValues == null)
				return false;

			if (fieldValues.Count <= 0)
				return false;

			if (!TableInheritedMap.TryGetValue(table, out inheritedTable))
				return false;

			columnName = LcTkTableUtility.GetReferenceColumnName(inheritedTable, table);
			if (record_cache.ContainsKey(columnName))
			{
				inheritedId = long.Parse(record_cache[columnName]);
			}
			else
			{
				return false;
			}

			if (inheritedId < 0)
				return false;

			// Query all of the values for the parent id only if we have non-empty values for at least one parameter
			Dictionary<string, string> fetchedRecord = DatabaseUtilities.SelectEntity(inheritedTable, inheritedId);
			Dictionary<string, string> unfoundValues = new Dictionary<string, string>();
			// The keys are copied first because the loop writes into fieldValues, and changing a
			// Dictionary while enumerating its Keys throws.
			string[] keysCopy = new string[fieldValues.Keys.Count];
			fieldValues.Keys.CopyTo(keysCopy, 0);
			foreach( string field in keysCopy )
			{
				// A field missing from the parent row keeps this empty string, so it is treated as
				// found with an empty value and is not passed further up.
				string fieldValue = string.Empty;
				if(fetchedRecord.ContainsKey(field))
				{
					fieldValue = fetchedRecord[field];
				}

				if (fieldValue == null)
				{
					unfoundValues.Add(field, null);
				}
				else
				{
					fieldValues[field] = fieldValue;
				}
			}
			bool succeeded = GetInheritedFieldsValue(inheritedTable, inheritedId, fetchedRecord, ref unfoundValues);
			if (unfoundValues != null && unfoundValues.Count > 0)
			{
				// Copies the values found higher up back into the caller's dictionary. Entries
				// that are still null after the recursion are written back as null, which leaves
				// them unresolved.
				foreach( string field in unfoundValues.Keys )
				{
					if (fieldValues.ContainsKey(field))
					{
						fieldValues[field] = unfoundValues[field];
					}
				}
			}
			return succeeded;
		}

        /// <summary>
        /// Computes the lowest free number among the parent's children and writes it to the row's
        /// bsColumn. The row's own current number is among the values read, so the result never
        /// equals it. Example: a sibling holds 1 and the row holds 3, so the set is {1, 3} and the
        /// row gets 2.
        /// </summary>
        private static void UpdateBSToNexttAvailableValue(long rowId, long? parentId, LcTkTableEnum table, string bsColumn)
        {
			string bs = GetNextAvailableBSValue(parentId, table).ToString();
			DatabaseUtilities.UpdateEntity(DocTakeoff.Database.Value, table, rowId, bsColumn, bs);
        }

        /// <summary>
        /// Returns zero when there is no main document or its model list is null.
        /// </summary>
        public static int GetModelItemSize()
        {
            int size = 0;
            if (Application.MainDocument != null && Application.MainDocument.Models != null)
            {
                 size = Application.MainDocument.Models.Count;
            }
            return size;
        }

        /// <summary>
        /// Clears the cached variable vectors so that the next GetVariableVector call rebuilds them
        /// from the current takeoff tables.
        /// </summary>
        public static void Initialize()
        {
            m_variable_dic.Clear();
        }

		/// <summary>
		/// Returns the item's step only when exactly one step row points at the item. With none or
		/// with several, it creates a new step, named from the resource string, and returns the new
		/// row id.
		/// </summary>
		public static long FindOrCreateDefaultStep(PelvotorConnection connection, long itemId)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("Select ID ");
			strSql.Append(" From ");
			strSql.Append(DocTakeoff.Steps.DbTableName);
			strSql.Append(" Where ");
			strSql.Append(DocTakeoff.Steps.ItemId.Name);
			strSql.Append(" = ");
			// The item id is appended as a plain number, giving for example "... Where ItemId =
			// 42".
			strSql.Append( itemId);

			List<long> queryStepIds = DatabaseUtilities.SelectIds(strSql.ToString());
			if (queryStepIds.Count == 1)
				return queryStepIds[0];

			// should never really get here - but we need to find or create a default step for the visible item otherwise we can't
			// add the step resource
			string defaultStepName = Application.Resources.TryGetString("TakeoffPlugin_Default_Step_Name");
			long stepId = CreateStep(connection, defaultStepName, itemId);

			return stepId;

		}

		/// <summary>
		/// Inserts the step row and reads its id straight afterwards. The id is read through
		/// DocTakeoff.Database.Value rather than through connection, so the two need to be the same
		/// connection for the id to belong to this insert.
		/// </summary>
		public static long CreateStep(PelvotorConnection connection, string name, long itemId)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			values.Add(DocTakeoff.Steps.ItemId.Name, itemId.ToString());
			values.Add(LcTkUtility.ConfigTableNameColumnName, name);
			DatabaseUtilities.AddEntity(connection, DocTakeoff.Steps.DbTableName, values);

			long rowId = GetLastInsertRowId();

			return rowId;
		}

		/// <summary>
		/// Adds one step-resource row per resource id under a step chosen from the current takeoff
		/// selection. In item configuration mode, the step is the selected step resource's step
		/// when exactly one step resource is selected, otherwise the first selected step, and that
		/// step is the UI parent. In task mode, the item is chosen the same way, its default step
		/// is found or created, and the item is the UI parent. Returns the ids of rows that were
		/// inserted and got a positive id. A cancel empties the returned list, but rows already
		/// inserted stay in the database.
		/// </summary>
		public static List<long> CreateStepResourceBaseOnTakeoffSelection(PelvotorConnection connection, List<long> resourceIds, out LcTkTableEnum uiParentType, out long uiParentId, Progress progress = null)
		{
			long stepId = 0;
			// item mode
			if (DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.Item)
			{
				if (DocTakeoff.CurrentSelection.StepResources.Count == 1)
				{
					long stepResourceId = GetFirstInCollection(DocTakeoff.CurrentSelection.StepResources);
					stepId = TakeoffUtilities.GetStepIDbyStepResourceID(stepResourceId);
				}
				else
				{
					stepId = GetFirstInCollection(DocTakeoff.CurrentSelection.Steps);
				}

				uiParentType = LcTkTableEnum.LcTkTableStep;
				uiParentId = stepId;
			}
			//task mode
			else
			{
				long itemId = -1;
				if (DocTakeoff.CurrentSelection.StepResources.Count == 1)
				{
					long stepResourceId = GetFirstInCollection(DocTakeoff.CurrentSelection.StepResources);
					itemId = TakeoffUtilities.GetItemIDbyStepResourceID(stepResourceId);
				}
				else
				{
					itemId = GetFirstInCollection(DocTakeoff.CurrentSelection.Items);
				}

				stepId = FindOrCreateDefaultStep(DocTakeoff.Database.Value, itemId);
				uiParentType = LcTkTableEnum.eITEMS;
				uiParentId = itemId;
			}

			// The first tenth of the progress bar covers choosing the step; the rest is shared
			// evenly among the resources.
			if (progress != null)
				progress.Update(0.1);

			// now add the step resource row.
			List<long> stepResourceIDs = new List<long>();

			int totalResources = resourceIds.Count;
			int done = 0;
			foreach (long resourceId in resourceIds)
			{
				Dictionary<string, string> values = new Dictionary<string, string>();
				values.Add(DocTakeoff.StepResources.StepId.Name, stepId.ToString());
				values.Add(DocTakeoff.StepResources.ResourceId.Name, resourceId.ToString());
				int rowAdded = DatabaseUtilities.AddEntity(connection, DocTakeoff.StepResources.DbTableName, values);

				if (rowAdded > 0)
				{
					long stepResourceID = GetLastInsertRowId();

					if (stepResourceID > 0)
					{
						stepResourceIDs.Add(stepResourceID);
					}
				}

				done++;

				if (progress != null)
				{
					// Example: with 4 resources, after the second one the bar shows 0.9 * 2 / 4 +
					// 0.1 = 0.55. The product 0.9 * done is already a double, so no integer
					// division happens. With no resources the loop does not run, so there is no
					// division by zero.
					progress.Update(0.9 * done / totalResources + 0.1);
				
					if (progress.IsCanceled )
					{
						stepResourceIDs.Clear();
						break;
					}
				}
			}			

			return stepResourceIDs;
		}

		/// <summary>
		/// Returns the first id the selection enumerates. Callers rely on the selection holding at
		/// least one id.
		/// </summary>
		private static long GetFirstInCollection(TakeoffTableSelection selection)
		{
			using (var enumerator = selection.GetEnumerator())
			{
				enumerator.MoveNext();
				return enumerator.Current;
			}
		}

		/// <summary>
		/// Reads every item row once and maps its row id to a two-element list holding the color
		/// first and the transparency second. Both are parsed as doubles from the column text using
		/// the current culture.
		/// </summary>
		public static Dictionary<long, List<double>> FindAllItemColorAndTransparency()
		{
			Dictionary<long, List<double>> IDAndColorAndTransparancy = new Dictionary<long, List<double>>();

			string tableName = DocTakeoff.ConvertTableEnumToDBTableName(LcTkTableEnum.eITEMS);
			string commandText = string.Format("SELECT {0}, {1}, {2} FROM {3}", DocTakeoff.Items.RowId.Name, DocTakeoff.Items.Color.Name, DocTakeoff.Items.Transparency.Name, tableName);

			using (PelvotorCommand cmd = DocTakeoff.Database.Value.CreateCommand())
			{
			cmd.CommandText = commandText;
				using (PelvoTorDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						long itemID = long.Parse(reader[DocTakeoff.Items.RowId.Name].ToString());
						double itemColor = double.Parse(reader[DocTakeoff.Items.Color.Name].ToString());
						double itemTransparency = double.Parse(reader[DocTakeoff.Items.Transparency.Name].ToString());
						List<double> result = new List<double>();
						result.Add(itemColor);
						result.Add(itemTransparency);
						IDAndColorAndTransparancy.Add(itemID, result);
					}
				}
			}

			return IDAndColorAndTransparancy;
		}

		/// <summary>
		/// Collects the model items behind every takeoff object whose parent is the given item.
		/// Each object's model item id column holds GUID text. Empty text and Guid.Empty are
		/// skipped, and one GUID may match several model items, all of which are added.
		/// </summary>
		public static ModelItemCollection FindModelItemTakeoffToItem(long itemId)
		{
			string sql = string.Format("SELECT {0} FROM {1} WHERE {2} = {3}", DocTakeoff.Objects.ModelItemId.Name,
				DocTakeoff.ConvertTableEnumToDBTableName(LcTkTableEnum.eOBJECTS), DocTakeoff.Objects.Parent.Name, itemId);

			ModelItemCollection modelItems = new ModelItemCollection();
			using (PelvotorCommand cmd = DocTakeoff.Database.Value.CreateCommand())
			{
				cmd.CommandText = sql;
				using (PelvoTorDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						string id = reader[DocTakeoff.Objects.ModelItemId.Name].ToString();
						if (string.IsNullOrEmpty(id))
							continue;

						// new Guid throws on text that is not in a GUID format.
						Guid insGuid = new Guid(id);
						if (insGuid.Equals(Guid.Empty))
							continue;

						IEnumerable<ModelItem> items = TakeoffUtilities.FindModelItemByGUID(insGuid);
						if (items != null)
						{
							foreach (ModelItem item in items)
							{
								modelItems.Add(item);
							}
						}
					}
				}
			}
			return modelItems;
		}
		
        /// <summary>
        /// Returns the depth of the item-group tree: 0 when there are no groups, 1 when every group
        /// is a root, and otherwise the longest chain counted in groups. All rows are first loaded
        /// into an id-to-parent map; then each non-root group follows its parent links up to a
        /// root, adding one per step. Example: group A with no parent, B under A and C under B give
        /// depths 1, 2 and 3, so 3 is returned.
        /// </summary>
        public static int GetGroupLevelCount()
        {
            int max_level = 0;
            Dictionary<long, long?> id_pid_map = new Dictionary<long, long?>();

			string sql_command_str =
				"SELECT {0},{1}  FROM {2}";

			sql_command_str = string.Format(sql_command_str, DocTakeoff.ItemGroups.RowId.Name, DocTakeoff.ItemGroups.Parent.Name, DocTakeoff.ConvertTableEnumToDBTableName(LcTkTableEnum.eITEM_GROUPS));

			using (PelvotorCommand cmd = DocTakeoff.Database.Value.CreateCommand())
			{
				cmd.CommandText = sql_command_str;

				using (PelvoTorDataReader id_visible_reader = cmd.ExecuteReader())
				{
					while (id_visible_reader.Read())
					{
						// get a entity_id from returned data
						if (id_visible_reader[DocTakeoff.ItemGroups.Parent.Name] is DBNull)
						{
							// Row id and parent are cast straight to long, so the reader has to
							// return both columns as 64-bit integers.
							id_pid_map.Add((long)id_visible_reader[DocTakeoff.ItemGroups.RowId.Name], null);
						}
						else
						{
							id_pid_map.Add((long)id_visible_reader[DocTakeoff.ItemGroups.RowId.Name], (long)id_visible_reader[DocTakeoff.ItemGroups.Parent.Name]);
						}
					}
				}
			}

            if (id_pid_map.Count > 0)
            {
                max_level = 1;
				long? p_id = null;
                foreach (KeyValuePair<long, long?> id_pid in id_pid_map)
                {
                    // PID exists and is valid
                    if (id_pid_map[id_pid.Key] != null)
                    {
                        // Starts at 2 because the group and its parent are both counted before the
                        // climb begins.
                        int current_depth = 2;
                        p_id = id_pid.Value;

                        // This loop ascends the tree from the parent node until the root node is found (in which case its PID is null).
                        while (id_pid_map[p_id.Value] != null)
                        {
                            // Every parent id has to be a loaded group row, because the dictionary
                            // indexer throws KeyNotFoundException for a missing key.
                            p_id = id_pid_map[p_id.Value];
                            current_depth++;
                        }

                        if (current_depth > max_level)
                        {
                            max_level = current_depth;
                        }
                    }

                }
            }

            return max_level;
        }

		/// <summary>
		/// Follows object resource, then step resource, then resource, and returns the resource's
		/// name. Each id on the way must parse as a number.
		/// </summary>
		public static string GetResourceNameOfObjectResource(long objectResourceId)
		{
			string resourceName = string.Empty;
			long stepResourceId = long.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE, objectResourceId, DocTakeoff.ObjectResources.StepResourceId.Name));
			long resourceId = long.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.StepResource, stepResourceId, DocTakeoff.StepResources.ResourceId.Name));
			resourceName = DatabaseUtilities.SelectEntity(LcTkTableEnum.eRESOURCES, resourceId, DocTakeoff.Resources.Name.Name);
			return resourceName;
		}

		/// <summary>
		/// Goes from the object step to its step and returns the step's name.
		/// </summary>
		public static string GetStepNameOfObjectStep(long objectStepId)
		{
			string stepName = string.Empty;
			long stepId = long.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.LCTKTABLE_OBJECT_STEP, objectStepId, DocTakeoff.ObjectSteps.StepId.Name));
			stepName = DatabaseUtilities.SelectEntity(LcTkTableEnum.LcTkTableStep, stepId, DocTakeoff.Steps.Name.Name);
			return stepName;
		}

		/// <summary>
		/// Goes from the object to its parent item. itemId is set before the name is read, so the
		/// caller gets it even when the name lookup returns null.
		/// </summary>
		public static string GetItemNameOfObject(long objectId, out long itemId)
		{
			string itemName = string.Empty;
			itemId = long.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, objectId, DocTakeoff.Objects.Parent.Name));
			itemName = DatabaseUtilities.SelectEntity(LcTkTableEnum.eITEMS, itemId, DocTakeoff.Items.Name.Name);

			return itemName;
		}

        /// <summary>
        /// Goes from the object to its item and then to the item group. When the item's parent
        /// lookup returns null, groupId stays null and the name stays empty. The parent column is
        /// read twice: once for the test and once for the parse.
        /// </summary>
        public static string GetGroupNameOfObject(long objectId, out long? groupId)
        {
            string groupName = string.Empty;
            groupId = default(long?);
			long itemId = long.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, objectId, DocTakeoff.Objects.Parent.Name));
			if (DatabaseUtilities.SelectEntity(LcTkTableEnum.eITEMS, itemId, DocTakeoff.Items.Parent.Name) != null)
			{
                groupId = long.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eITEMS, itemId, DocTakeoff.Items.Parent.Name));
				groupName = DatabaseUtilities.SelectEntity(LcTkTableEnum.eITEM_GROUPS, groupId.Value, DocTakeoff.ItemGroups.Name.Name);
			}
            return groupName;
        }

		/// <summary>
		/// On the first request for a table, builds the list of variable names a formula on that
		/// table may use. The list holds the table's own variables and, for tables other than
		/// objects, object steps and object resources, the object table's input variables as well.
		/// The vector is stored in m_variable_dic, and later calls return that same instance.
		/// </summary>
		public static LcUConstWCharPtrVector GetVariableVector(LcTkTableEnum entityType)
		{
            LcUConstWCharPtrVector vector;
            if (m_variable_dic.TryGetValue(entityType, out vector) == false)
			{
				TakeoffTable table = DocTakeoff.GetTakeoffTable(entityType);
                vector = new LcUConstWCharPtrVector();
				foreach ( TakeoffVariableDefinition variable in table.Variables )
				{
					vector.PushBack(variable.Name);
				}
				if ((entityType != LcTkTableEnum.eOBJECTS) &&
					(entityType != LcTkTableEnum.LCTKTABLE_OBJECT_STEP) &&
					(entityType != LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE))
				{
					List<TakeoffVariableDefinition> input_columns = GetInputColumns();
					foreach (TakeoffVariableDefinition input_column in input_columns)
					{
						vector.PushBack(input_column.Name);
					}
				}

                m_variable_dic.Add(entityType, vector);
			}
			return vector;
		}

		/// <summary>
		/// True when at least one step-resource row refers to the resource; the query returns the
		/// ID column of the matching rows.
		/// </summary>
		public static bool IsResourceUsedInStepResource(long resourceID)
		{
			bool isResourceUsed = false;
			List<string> steps = new List<string>();
			steps = DatabaseUtilities.SelectEntity(LcTkTableEnum.StepResource, LcTkUtility.ConfigTableIDColumnName, DocTakeoff.StepResources.ResourceId.Name, resourceID);
			if (steps.Count > 0)
				isResourceUsed = true;
			return isResourceUsed;
		}

		/// <summary>
		/// Gives the breakdown column and the parent column for the five tables that have one: RBS
		/// for resources and resource groups, WBS for items, item groups and objects. Any other
		/// table returns false with both names null.
		/// </summary>
		public static bool GetBSAndParentColumnName(LcTkTableEnum table, out string bsColumnName, out string parentColumnName)
		{
			bool result = true;
			bsColumnName = null;
			parentColumnName = null;

			switch (table)
			{
				case LcTkTableEnum.eRESOURCES:
				bsColumnName = DocTakeoff.Resources.RBS.Name;
				parentColumnName = DocTakeoff.Resources.Parent.Name;
					break;

				case LcTkTableEnum.eRESOURCE_GROUPS:
				bsColumnName = DocTakeoff.ResourceGroups.RBS.Name;
				parentColumnName = DocTakeoff.ResourceGroups.Parent.Name;
					break;
				case LcTkTableEnum.eITEMS:
					bsColumnName = DocTakeoff.Items.WBS.Name;
					parentColumnName = DocTakeoff.Items.Parent.Name;
					break;

				case LcTkTableEnum.eITEM_GROUPS:
					bsColumnName = DocTakeoff.ItemGroups.WBS.Name;
					parentColumnName = DocTakeoff.ItemGroups.Parent.Name;
					break;
				
				case LcTkTableEnum.eOBJECTS:
					bsColumnName = DocTakeoff.Objects.WBS.Name;
					parentColumnName = DocTakeoff.Objects.Parent.Name;
					break;
			
				default:
					result = false;
					break;
			}

			return result;
		}

		/// <summary>
		/// Collects the numeric breakdown values already used under one parent. Items and item
		/// groups share one numbering space under the same parent, as do resources and resource
		/// groups, so the sibling table is read as well. Example: two items under group 5 with WBS
		/// 1 and 2, plus a subgroup of group 5 with WBS 3, give {1, 2, 3}. Empty and non-numeric
		/// values are skipped. Returns null for a table that has no breakdown column.
		/// </summary>
		public static HashSet<long> GetBSValueList(long? parentId, LcTkTableEnum table)
		{
			string bsColumnName = null;
			string parentColumnName = null;
			bool result = GetBSAndParentColumnName(table, out bsColumnName, out parentColumnName);
			if (!result)
				return null;

			var columnValues = new HashSet<long>();
			List<string> bsValues = DatabaseUtilities.SelectEntity(table, bsColumnName, parentColumnName, parentId);
			foreach (string curValue in bsValues)
			{
				long outValue;
				// TryParse alone decides which values are kept; the long.Parse that follows
				// converts again a value already known to parse.
				if (!string.IsNullOrEmpty(curValue) && long.TryParse(curValue, out outValue))
				{
					columnValues.Add(long.Parse(curValue));
				}
			}

			if (table == LcTkTableEnum.eRESOURCES || table == LcTkTableEnum.eRESOURCE_GROUPS || table == LcTkTableEnum.eITEMS || table == LcTkTableEnum.eITEM_GROUPS)
			{
				LcTkTableEnum otherType = LcTkTableEnum.INVALID;
				switch (table)
				{
					case LcTkTableEnum.eRESOURCES:
						otherType = LcTkTableEnum.eRESOURCE_GROUPS;
						break;

					case LcTkTableEnum.eRESOURCE_GROUPS:
						otherType = LcTkTableEnum.eRESOURCES;
						break;

					case LcTkTableEnum.eITEMS:
						otherType = LcTkTableEnum.eITEM_GROUPS;
						break;

					case LcTkTableEnum.eITEM_GROUPS:
						otherType = LcTkTableEnum.eITEMS;
						break;
				}
				result = GetBSAndParentColumnName(otherType, out bsColumnName, out parentColumnName);
				if (!result)
					return null;

				bsValues = DatabaseUtilities.SelectEntity(otherType, bsColumnName, parentColumnName, parentId);
				foreach (string curValue in bsValues)
				{
					long outValue;
					if (!string.IsNullOrEmpty(curValue) && long.TryParse(curValue, out outValue))
					{
						columnValues.Add(long.Parse(curValue));
					}
				}
			}
			return columnValues;
		}

		/// <summary>
		/// Example: existing values {1, 2, 4} with the default base 1 give 3; with base 4 the
		/// result is 5. Only tables that GetBSAndParentColumnName accepts are expected here,
		/// because the set passed on is not checked for null.
		/// </summary>
		public static long GetNextAvailableBSValue(long? parentId, LcTkTableEnum table, long proposedBaseBS = 1)
		{
			var columnValues = GetBSValueList(parentId, table);
			return GetNextAvailableBSValue(columnValues, proposedBaseBS);
		}

		/// <summary>
		/// Searches upward from the proposed base one step at a time. Free values below the base
		/// are never considered.
		/// </summary>
		public static long GetNextAvailableBSValue(HashSet<long> existing_bs, long proposedBaseBS = 1)
		{
			while (existing_bs.Contains(proposedBaseBS))
			{
				proposedBaseBS++;
			}

			return proposedBaseBS;
		}

		/// <summary>
		/// Reads the row's parent id, taking null when the parent column is empty, and gives the
		/// row the lowest free breakdown number among that parent's children. Tables without a
		/// breakdown column are left unchanged.
		/// </summary>
		public static void UpdateBSToNexttAvailableValue(long rowId, LcTkTableEnum table)
		{
			string bsColumnName = null;
			string parentColumnName = null;
			bool result = GetBSAndParentColumnName(table, out bsColumnName, out parentColumnName);
			if (!result)
				return;

			string parentValue = DatabaseUtilities.SelectEntity(table, rowId, parentColumnName);

			long? parentId = null;

			if (!string.IsNullOrEmpty(parentValue))
			{
				parentId = long.Parse(parentValue);
			}

			UpdateBSToNexttAvailableValue(rowId, parentId, table, bsColumnName);
		}

		/// <summary>
		/// Reads a row's breakdown text. Resource rows and resource groups use RBS directly; items,
		/// item groups and objects use WBS directly. Any other table is first mapped to its related
		/// row by GetRelationOfBS, and null is returned when there is no related row, as for a
		/// step.
		/// </summary>
		public static string GetBS(long id, LcTkTableEnum table)
		{
			string bsColumnName = LcTkUtility.ConfigTableWBSColumnName;
			if ( table == LcTkTableEnum.eRESOURCE_GROUPS || table == LcTkTableEnum.eRESOURCES )
			{
				bsColumnName = LcTkUtility.ConfigTableRBSColumnName;
				return DatabaseUtilities.SelectEntity(table, id, bsColumnName);
			}
			else if (table == LcTkTableEnum.eITEM_GROUPS || table == LcTkTableEnum.eITEMS || table == LcTkTableEnum.eOBJECTS)
			{
				return DatabaseUtilities.SelectEntity(table, id, bsColumnName);
			}

			// table and id are reused as out targets, so after this call they name the related
			// row, not the one passed in.
			var relationResult = GetRelationOfBS(table, id, out table, out id, out bsColumnName);
			if (relationResult)
			{
				return DatabaseUtilities.SelectEntity(table, id, bsColumnName);
			}

			return null;
		}

		/// <summary>
		/// Builds the full breakdown path of a row, root first. The row is first swapped for its
		/// related breakdown row; then its own value is added and each ancestor's value is inserted
		/// before it. Example: an object under item I, in group G2, inside root group G1, yields
		/// [G1's WBS, G2's WBS, I's WBS, the object's WBS]. Resource-side chains climb resource
		/// groups; item-side chains climb item groups, with objects stepping to their item first.
		/// </summary>
		public static List<string> GetBreakdownStringList(LcTkTableEnum table, long id)
		{
			List<string> result = new List<string>();
			long parent = 0;
			LcTkTableEnum relatedTable = LcTkTableEnum.INVALID;
			long relatedTableID = -1;
			string typeBS = string.Empty;

			if (GetRelationOfBS(table, id, out relatedTable, out relatedTableID, out typeBS))
			{
				table = relatedTable;
				id = relatedTableID;
			}

			result.Insert(0, GetBS(id, table));

			// A row whose parent column is empty ends the path at its own value.
			if (GetParent(id, table, out parent))
			{
				if (table == LcTkTableEnum.eRESOURCES || table == LcTkTableEnum.eRESOURCE_GROUPS)
				{
					do
					{
						// The first parent of a resource is read as a resource group, the same as
						// the parent of a resource group.
						result.Insert(0, GetBS(parent, LcTkTableEnum.eRESOURCE_GROUPS));
					} while (GetParent(parent, LcTkTableEnum.eRESOURCE_GROUPS, out parent));
				}
				else if (table == LcTkTableEnum.eITEMS || table == LcTkTableEnum.eITEM_GROUPS)
				{
					do
					{
						result.Insert(0, GetBS(parent, LcTkTableEnum.eITEM_GROUPS));
					} while (GetParent(parent, LcTkTableEnum.eITEM_GROUPS, out parent));
				}
				else if (table == LcTkTableEnum.eOBJECTS)
				{
					result.Insert(0, GetBS(parent, LcTkTableEnum.eITEMS));
					if (GetParent(parent, LcTkTableEnum.eITEMS, out parent))
					{
						do
						{
							result.Insert(0, GetBS(parent, LcTkTableEnum.eITEM_GROUPS));
						} while (GetParent(parent, LcTkTableEnum.eITEM_GROUPS, out parent));
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Finds the formula and units of one variable on a row, and where each came from. A fixed
		/// formula or fixed units report Fixed. Otherwise a value in the row's own column means
		/// Override, and a null column means the value is looked up through GetInheritedFieldsValue
		/// and reported as Inherit. When the table or the variable is missing, the formula is null,
		/// the units are zero and both origins are Inherit.
		/// </summary>
		public static void GetFormulaAndUnits(LcTkTableEnum table, long id, string fieldName, out string formula, out InheritedTypeEnum formulaType, out int units, out InheritedTypeEnum unitsType)
		{
			formulaType = InheritedTypeEnum.Inherit;
			formula = null;
			unitsType = InheritedTypeEnum.Inherit;
			units = 0;

			var takeoffTable = DocTakeoff.GetTakeoffTable(table);
			if (takeoffTable == null)
				return;

			TakeoffVariableDefinition takeoffVariable = takeoffTable.GetVariableDefinition(fieldName);
			if (takeoffVariable == null)
				return;

			if (!takeoffVariable.HasFixedFormula)
			{
				var fomulaValue = DatabaseUtilities.SelectEntity(table, id, takeoffVariable.FormulaDbColumnName);
				if (fomulaValue == null)
				{
					// When no ancestor holds a value, this call leaves fomulaValue empty, and
					// Inherit is still reported.
					GetInheritedFieldsValue(table, id, takeoffVariable.FormulaDbColumnName, out fomulaValue);
				}
				else
				{
					formulaType = InheritedTypeEnum.Override;
				}
				formula = fomulaValue;
			}
			else
			{
				formulaType = InheritedTypeEnum.Fixed;
				formula = takeoffVariable.FixedFormula;
			}

			if (!takeoffVariable.HasFixedUnits)
			{
				string unitValue = DatabaseUtilities.SelectEntity(table, id, takeoffVariable.UnitsDbColumnName);
				if (unitValue == null)
				{
					GetInheritedFieldsValue(table, id, takeoffVariable.UnitsDbColumnName, out unitValue);
				}
				else
				{
					unitsType = InheritedTypeEnum.Override;
				}
				// Units become 0 when the text is null, empty or not an integer, because TryParse
				// writes 0 on failure.
				int.TryParse(unitValue, out units);
			}
			else
			{
				unitsType = InheritedTypeEnum.Fixed;
				units = (int)takeoffVariable.FixedUnits;
			}
		}

		/// <summary>
		/// Batch form of GetFormulaAndUnits for many variables of one row. The keys of fomulaValues
		/// name the variables, and both dictionaries receive a value-and-origin pair for each one
		/// resolved. The row is fetched once into record_cache and the row's own values are taken
		/// from it. Columns that are still null are collected and resolved through the batch
		/// inheritance search. Variables with no definition are left untouched.
		/// </summary>
		public static void GetFormulaAndUnits(LcTkTableEnum table, long id, ref Dictionary<string, KeyValuePair<string, InheritedTypeEnum>?> fomulaValues, ref Dictionary<string, KeyValuePair<int, InheritedTypeEnum>?> UnitValues)
		{
			if (fomulaValues == null)
				return;

			if (fomulaValues.Count <= 0)
				return;
			Dictionary<string, string> record_cache = DatabaseUtilities.SelectEntity(table, id);
			var takeoffTable = DocTakeoff.GetTakeoffTable(table);
			if (takeoffTable == null)
				return;

			Dictionary<string, string> formula_inherit_ref_col = new Dictionary<string, string>();
			Dictionary<string, string> unit_inherit_ref_col = new Dictionary<string, string>();
			Dictionary<string, string> formula_inherited_values = new Dictionary<string, string>();
			Dictionary<string, string> units_inherited_values = new Dictionary<string, string>();

			// The keys are copied because the loop assigns into fomulaValues.
			string[] keysCopy = new string[fomulaValues.Keys.Count];
			fomulaValues.Keys.CopyTo(keysCopy, 0);
			foreach (string fieldName in keysCopy)
			{
				TakeoffVariableDefinition takeoffVariable = takeoffTable.GetVariableDefinition(fieldName);
				if (takeoffVariable == null)
					continue;

				if (!takeoffVariable.HasFixedFormula)
				{
					string fomula = null;
					bool success = record_cache.TryGetValue(takeoffVariable.FormulaDbColumnName, out fomula);
					// A column missing from the row counts the same as a null value and is sent to
					// the inheritance search.
					if (fomula == null || !success)
					{
						fomulaValues[fieldName] = null;
						// Keyed by column name, because the inherited values come back keyed by
						// column and have to be mapped back to the variable they belong to.
						formula_inherit_ref_col.Add(takeoffVariable.FormulaDbColumnName, fieldName);
						formula_inherited_values.Add(takeoffVariable.FormulaDbColumnName, null);
					}
					else
					{
						fomulaValues[fieldName] = new KeyValuePair<string, InheritedTypeEnum>(fomula, InheritedTypeEnum.Override);
					}
				}
				else
				{
					fomulaValues[fieldName] = new KeyValuePair<string, InheritedTypeEnum>(takeoffVariable.FixedFormula, InheritedTypeEnum.Fixed);
				}

				if (!takeoffVariable.HasFixedUnits)
				{
					string unit = null;
					record_cache.TryGetValue(takeoffVariable.UnitsDbColumnName, out unit);
					if (unit == null)
					{
						UnitValues[fieldName] = null;
						unit_inherit_ref_col.Add(takeoffVariable.UnitsDbColumnName, fieldName);
						units_inherited_values.Add(takeoffVariable.UnitsDbColumnName, null);
					}
					else
					{
						int value = 0;
						int.TryParse(unit, out value);
						UnitValues[fieldName] = new KeyValuePair<int, InheritedTypeEnum>(value, InheritedTypeEnum.Override);
					}
				}
				else
				{
					UnitValues[fieldName] = new KeyValuePair<int, InheritedTypeEnum>((int)takeoffVariable.FixedUnits, InheritedTypeEnum.Fixed);
				}
			}

			// Both searches start from the row already cached, so the child row is not read again;
			// each search queries the parent row on its own.
			GetInheritedFieldsValue(table, id, record_cache, ref formula_inherited_values);
			GetInheritedFieldsValue(table, id, record_cache, ref units_inherited_values);

			if (formula_inherited_values != null && formula_inherited_values.Count > 0)
			{
				foreach (string key in formula_inherited_values.Keys)
				{
					string variableName = null;
					if (formula_inherit_ref_col.TryGetValue(key, out variableName))
					{
						// An inherited value that is still null after the search is stored as a
						// pair with a null formula and Inherit.
						fomulaValues[variableName] = new KeyValuePair<string, InheritedTypeEnum>(formula_inherited_values[key], InheritedTypeEnum.Inherit);
					}
				}
			}

			if (units_inherited_values != null && units_inherited_values.Count > 0)
			{
				foreach (string key in units_inherited_values.Keys)
				{
					string variableName = null;
					if (unit_inherit_ref_col.TryGetValue(key, out variableName))
					{
						int unit = 0;
						// Inherited units that are unresolved or not numeric become 0.
						int.TryParse(units_inherited_values[key], out unit);
						UnitValues[variableName] = new KeyValuePair<int, InheritedTypeEnum>(unit, InheritedTypeEnum.Inherit);
					}
				}
			}
		}

		/// <summary>
		/// A step resource's own description is used when there is one, reported as Override. When
		/// it is null, the resource's description is used instead, reported as Inherit. An empty
		/// string counts as a description of its own.
		/// </summary>
		public static InheritedTypeEnum GetInheritedDescription(long id, out string description)
		{
			InheritedTypeEnum result = InheritedTypeEnum.Override;

			description = DatabaseUtilities.SelectEntity(LcTkTableEnum.StepResource, id, DocTakeoff.StepResources.Description.Name);

			if (description == null)
			{
				long resourceId = long.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.StepResource, id, DocTakeoff.StepResources.ResourceId.Name));
				description = DatabaseUtilities.SelectEntity(LcTkTableEnum.eRESOURCES, resourceId, DocTakeoff.Resources.Description.Name);

				result = InheritedTypeEnum.Inherit;
			}

			return result;
		}

		public static string GetStepResourceName(long id)
		{
			long resourceId;
			return GetStepResourceNameAndResourceId(id, out resourceId);
		}

		/// <summary>
		/// When the resource id text does not parse, resourceId ends as 0 and the result is null,
		/// because TryParse writes 0 on failure and so replaces the -1 set first.
		/// </summary>
		public static string GetStepResourceNameAndResourceId(long id, out long resourceId)
		{
			resourceId = -1;

			var outString = DatabaseUtilities.SelectEntity(LcTkTableEnum.StepResource, id, DocTakeoff.StepResources.ResourceId.Name);

			if (long.TryParse(outString, out resourceId))
			{
				return DatabaseUtilities.SelectEntity(LcTkTableEnum.eRESOURCES, resourceId, DocTakeoff.Resources.Name.Name);
			}

			return null;
		}

		/// <summary>
		/// Reports whether the variable on this row is overridden and, if it is, what its value
		/// would be without the override. A string or double original becomes value, and an Int32
		/// original is taken as a formula error code. The original units are returned in every
		/// overridden case. Returns false with an empty value when the table is missing, the row
		/// has no variables or the variable is not overridden.
		/// </summary>
		public static bool GetOriginalValue(LcTkTableEnum table, long id, string fieldName, out string value, out int units, out LcTkFormulaErrorCode error_code)
		{			
			bool hasOverride = false;
			value = string.Empty;
			units = 0;
            error_code = LcTkFormulaErrorCode.eNO_ERROR;

            var takeoffTable = DocTakeoff.GetTakeoffTable(table);
            if (takeoffTable != null)
			{
				TakeoffVariableCollection variableCollection = takeoffTable.SelectVariables(id);
				if (variableCollection.Count < 1)
				{
					return false;
				}
				int varIndex = variableCollection.Find(fieldName);
				TakeoffVariable variable = variableCollection.GetItem(varIndex);
				hasOverride = variable.IsOverridden;
				if (hasOverride)
				{
					VariantData originalValue = variable.CalculateOriginalValue();
					if (originalValue.IsDisplayString)
					{
						value = originalValue.ToDisplayString();
					}
					else if (originalValue.IsDouble)
					{
						// This ToString uses the current culture, whereas
						// ConvertVariantDataintoStr uses the invariant one.
						value = originalValue.ToDouble().ToString();
					}
					else if (originalValue.IsInt32)
					{
						error_code = (LcTkFormulaErrorCode)originalValue.ToInt32();
					}
					else if (originalValue.IsNone)
					{
						//do nothing
					}
					units = (int)variable.OriginalUnits;
				}
			}

			return hasOverride;
		}

		/// <summary>
		/// Lists, in table order, the object table's variables whose purpose is Input; both
		/// GetVariableVector and GetInputColumnsValue use this list.
		/// </summary>
		public static List<TakeoffVariableDefinition> GetInputColumns()
		{
			List<TakeoffVariableDefinition> inputColumns = new List<TakeoffVariableDefinition>();
 
			TakeoffTable table = DocTakeoff.GetTakeoffTable(LcTkTableEnum.eOBJECTS);

			foreach (TakeoffVariableDefinition variable in table.Variables)
			{
				if (variable.Purpose == Purpose.Input)
				{
					inputColumns.Add(variable);
				}
			}

			return inputColumns;
		}

        // the object_table can be eOBJECTS, eOBJECT_STEPS or eOBJECT_RESOURCES
        public static long? GetObjectId(LcTkTableEnum object_table, long id)
        {
            // Walks down to the object id: an object resource first becomes its object step, and
            // an object step then becomes its object. Any other table returns the id it was given,
            // unchanged. Null means a reference on the way did not parse.
            if (object_table == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
            {
                if (!long.TryParse(DatabaseUtilities.SelectEntity(object_table, id, DocTakeoff.ObjectResources.ObjectStepId.Name), out id))
                {
                    return null;
                }
                object_table = LcTkTableEnum.LCTKTABLE_OBJECT_STEP;
            }

            if (object_table == LcTkTableEnum.LCTKTABLE_OBJECT_STEP)
            {
				if (!long.TryParse(DatabaseUtilities.SelectEntity(object_table, id, DocTakeoff.ObjectSteps.ObjectId.Name), out id))
                {
                    return null;
                }
                object_table = LcTkTableEnum.eOBJECTS;
            }

            return id;
        }

		/// <summary>
		/// Text form of a fixed value: display strings as they are, doubles and booleans through
		/// ToString in the current culture, and null for none or any other kind.
		/// </summary>
		public static string ConvertFixedValueToString(VariantData fixedValue)
		{
			string result = null;
			if (fixedValue.IsDisplayString)
			{
				result = fixedValue.ToDisplayString();
			}
			else if (fixedValue.IsDouble)
			{
				result = fixedValue.ToDouble().ToString();
			}
			else if (fixedValue.IsBoolean)
			{
				result = fixedValue.ToBoolean().ToString();
			}
			else if (fixedValue.IsNone)
			{
				result = null;
			}

			return result;
		}

		/// <summary>
		/// Gathers the input-variable values of the object behind an object step or an object
		/// resource, and passes that object's id back through objectId. Stored values are fetched
		/// in one call for the input columns that have no fixed value; fixed values are then added
		/// from their definitions. For any other table the result is empty and objectId is not
		/// changed.
		/// </summary>
		public static Dictionary<string, string> GetInputColumnsValue(LcTkTableEnum table, long id, ref long objectId)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			if (table == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
			{
				long stepId = long.Parse(DatabaseUtilities.SelectEntity(table, id, DocTakeoff.ObjectResources.ObjectStepId.Name));
				table = LcTkTableEnum.LCTKTABLE_OBJECT_STEP;
				id = stepId;
			}

			if (table == LcTkTableEnum.LCTKTABLE_OBJECT_STEP)
			{
				objectId = long.Parse(DatabaseUtilities.SelectEntity(table, id, DocTakeoff.ObjectSteps.ObjectId.Name));

				List<TakeoffVariableDefinition> columnsWithoutFixedValue = new List<TakeoffVariableDefinition>();
				foreach (TakeoffVariableDefinition variable in GetInputColumns())
				{
					if (!variable.HasFixedValue)
						columnsWithoutFixedValue.Add(variable);
				}

				result = DatabaseUtilities.SelectInputColumnValue(LcTkTableEnum.eOBJECTS, objectId, columnsWithoutFixedValue);

				foreach (TakeoffVariableDefinition variable in GetInputColumns())
				{
					if (variable.HasFixedValue)
					{
						string inputColumnName = variable.Name;
						string inputColumnValue = ConvertFixedValueToString(variable.FixedValue);
						result.Add(inputColumnName, inputColumnValue);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Goes one step up the chain step resource, resource, resource group, or the chain step,
		/// item, item group. Any other table, including the top of each chain, returns itself.
		/// </summary>
		public static LcTkTableEnum GetHierarchyParent(LcTkTableEnum childTable)
		{
			if (childTable == LcTkTableEnum.StepResource)
				return LcTkTableEnum.eRESOURCES;
			if (childTable == LcTkTableEnum.eRESOURCES)
				return LcTkTableEnum.eRESOURCE_GROUPS;
			if (childTable == LcTkTableEnum.LcTkTableStep)
				return LcTkTableEnum.eITEMS;
			if (childTable == LcTkTableEnum.eITEMS)
				return LcTkTableEnum.eITEM_GROUPS;
			return childTable;
		}

		/// <summary>
		/// Checks a display formula against the variables available to the table and, when it
		/// parses, gives its storage form. Null or empty text is accepted and stored as given. On a
		/// parse error the parser's message is returned and storageFormulaText stays null.
		/// </summary>
		public static bool ValidateFormula(string formulaText, LcTkTableEnum entityType, out string storageFormulaText, out string errorMsg)
		{
			storageFormulaText = null;
			errorMsg = string.Empty;
			if (String.IsNullOrEmpty(formulaText))
			{
				storageFormulaText = formulaText;
				return true;
			}

			LcTkFormula formula = new LcTkFormula();
			string tempErrorMsg = string.Empty;
			
			LcTkFormulaErrorCode result = formula.ParseDisplayString(formulaText, CommonUtilities.GetVariableVector(entityType), out tempErrorMsg);

			if (result != LcTkFormulaErrorCode.eNO_ERROR)
			{
				errorMsg = tempErrorMsg;
				return false;
			}

			formula.FormatStorageString(out storageFormulaText);
			return true;
		}

		/// <summary>
		/// Evaluates a formula that uses no variables. Null or empty text returns true with result
		/// 0. A parse error, a failed evaluation or a result that is not a double returns false
		/// with result 0.
		/// </summary>
		public static bool CalculateConstantExpressionFormula(string formulaText, out double result, out string errorMsg)
		{
			errorMsg = string.Empty;
			result = 0;
			bool success = false;
			if (String.IsNullOrEmpty(formulaText))
			{
				return true;
			}
			
			LcTkFormula formula = new LcTkFormula();

			LcTkFormulaErrorCode parseResult = formula.ParseDisplayString(formulaText, EmptyVariableVector, out errorMsg);
			if (parseResult == LcTkFormulaErrorCode.eNO_ERROR)
			{
				VariantData evaluatedValue = new VariantData();
				bool evaluateSuccess = formula.Evaluate(evaluatedValue);
				if (evaluateSuccess && evaluatedValue.IsDouble)
				{
					result = evaluatedValue.ToDouble();
					success = true;
				}
			}

			return success;
		}

		/// <summary>
		/// Same evaluation, but with no error message and no shortcut for empty text, so empty text
		/// is passed to the parser.
		/// </summary>
		public static bool CalculateConstantExpressionFormula(string formulaText, out double result)
		{
			result = 0;
			bool success = false;
			LcTkFormula formula = new LcTkFormula();
			LcTkFormulaErrorCode parseResult = formula.ParseDisplayString(formulaText, EmptyVariableVector);
			if (parseResult == LcTkFormulaErrorCode.eNO_ERROR)
			{
				VariantData evaluatedValue = new VariantData();
				bool evaluateSuccess = formula.Evaluate(evaluatedValue);
				if (evaluateSuccess && evaluatedValue.IsDouble)
				{
					result = evaluatedValue.ToDouble();
					success = true;
				}
			}

			return success;
		}

		/// <summary>
		/// Turns a stored formula into its display form using the table's formula cache. On a cache
		/// hit, the parse error code stored with the cached formula is used; on a miss, the formula
		/// is parsed with the table's variable names. If parsing failed, the stored text is shown
		/// as it is and true is still returned. False is returned only when the table is not found.
		/// </summary>
		public static bool FormatStorageFormula(string storageFormulaText, LcTkTableEnum entityType, out string displayFormulaText)
		{
			displayFormulaText = string.Empty;
			if (string.IsNullOrEmpty(storageFormulaText))
			{
				displayFormulaText = storageFormulaText;
				return true;
			}

			var table = DocTakeoff.GetTakeoffTable(entityType);
			if (table != null)
			{
				LcTkFormulaCache formulaCache = table.GetFormulaCache();
				bool hit = false;
				LcTkFormula formula = formulaCache.GetFormula(storageFormulaText, ref hit);
				LcTkFormulaErrorCode error;
				if (hit)
				{
					error = formula.GetParseStorageStringErrorCode();
				}
				else
				{
					error = formula.ParseStorageString(storageFormulaText, CommonUtilities.GetVariableVector(entityType));
				}

				if (error == LcTkFormulaErrorCode.eNO_ERROR)
				{
					formula.FormatDisplayString(out displayFormulaText);
				}
				else
				{
					displayFormulaText = storageFormulaText;
				}
				return true;
			}
			return false;
		}

        /// <summary>
        /// True for exactly nine tables: steps, step resources, object resources, object steps,
        /// objects, items, item groups, resources and resource groups.
        /// </summary>
        public static bool IsConfigTable(LcTkTableEnum table)
        {
            if (table == LcTkTableEnum.LcTkTableStep || table == LcTkTableEnum.StepResource ||
                table == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE || table == LcTkTableEnum.LCTKTABLE_OBJECT_STEP || table == LcTkTableEnum.eOBJECTS ||
                table == LcTkTableEnum.eITEMS || table == LcTkTableEnum.eITEM_GROUPS || table == LcTkTableEnum.eRESOURCES ||
                table == LcTkTableEnum.eRESOURCE_GROUPS)
            {
                return true;
            }
            return false;
        }

		//SQLite's last_isnert_rowid function depend on the database connection, any new table creation will cause an error code
		//So we need get row id immediate after data insertion
		public static long GetLastInsertRowId()
		{
			// Has to run on the connection that did the insert, before any other insert on it.
			// Returns -1 when no column is returned or the value read is negative or not a number.
			using (PelvotorCommand cmd = DocTakeoff.Database.Value.CreateCommand())
			{
				string sql_command_str = "select last_insert_rowid()";
				cmd.CommandText = sql_command_str;
				using (PelvoTorDataReader rowid_reader = cmd.ExecuteReader())
				{
					rowid_reader.Read();
					// get a entity_id from returned data
					if (rowid_reader.FieldCount > 0)
					{
						long id = -1;
						bool success = false;
						success = long.TryParse(rowid_reader[0].ToString(), out id);

						if (id >= 0 && success)
						{
							return id;
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// True only when the dragged data is in the built-in drag-and-drop format and carries the
		/// current-selection kind.
		/// </summary>
		internal static bool IsCurrentSelection(System.Windows.IDataObject drag_data)
		{
			if (drag_data == null)
			{
				return false;
			}

			if (!BuiltinDragDrop.HasCorrectFormat(drag_data))
			{
				return false;
			}

			return BuiltinDragDrop.GetType(drag_data) == LcOmWin32DataObjectEnumBuiltIn.eLC_OM_CURRENT_SELECTION;
		}
        
        /// <summary>
        /// Storage text for a variant: doubles in the invariant culture so the decimal separator
        /// does not depend on user settings, booleans as 1 or 0, display strings as they are, and
        /// anything else as an empty string.
        /// </summary>
        public static string ConvertVariantDataintoStr(VariantData data)
        {
			if (data.IsDouble)
			{
				return data.ToDouble().ToString(CultureInfo.InvariantCulture);
			}
			else if (data.IsBoolean)
			{
				return ((data.ToBoolean()) ? 1 : 0).ToString();
			}
			else if (data.IsDisplayString)
			{
				return data.ToDisplayString();
			}
			else
			{
				return string.Empty;
			}
        }

        /// <summary>
        /// Loads the plugin only when its record is a dock-pane plugin; a missing record or any
        /// other kind of record does nothing.
        /// </summary>
        public static void LoadPlugin(string pluginId)
        {
            var dockPaneRecord = Application.Plugins.FindPlugin(pluginId) as DockPanePluginRecord;
            if (dockPaneRecord != null)
            {
                dockPaneRecord.TryLoadPlugin();
            }
        }
	}
}
