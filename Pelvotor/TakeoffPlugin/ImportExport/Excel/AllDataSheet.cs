/*
 * Flattens the takeoff hierarchy into one export table: groups up to a set depth, then their items
 * and objects, then steps and object steps, then step resources and object resources, with
 * AddBlankRow calls between blocks. PrepareAllDataSheetData builds the column layout and starts
 * PrepareGroupItemData, which recurses per group level and hands each group to PrepareItemData.
 * PrepareItemData calls PrepareObjectData and PrepareStepData; PrepareStepData calls
 * PrepareObjectStepData and PrepareStepResourceData, which calls PrepareObjectResourceData. Four
 * side tables made in the constructor also receive rows: item rows go to the group-sheet table,
 * object rows to the item-sheet table, object-step rows to the step-sheet table and
 * object-resource rows to the resource-sheet table. The duplicate-name manager, the object table
 * cache and the cost-variable list are shared by every call of one export, and each level reports
 * progress inside a sub-range of its caller's baseline and capacity.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Excel
{
	public class AllDataSheet : SheetBase
	{
		/// <summary>
		/// Cache that supplies object rows by parent item, and the input values, WBS and comment of
		/// object steps and object resources.
		/// </summary>
		private ObjectTableCache m_objectTable;

		/// <summary>
		/// Display names of variables whose fixed units are Foreign. FillVariables appends to it
		/// for every row it fills, with no duplicate check, so one name can appear many times.
		/// Exposed as CostVariablesDisplayName.
		/// </summary>
		private List<string> m_costVariables = new List<string>();

		private const string RowID = "Row_ID";

		private const string RowType = "Row_Type";

		/// <summary>
		/// Shared by every name-uniqueness call of the export. Each call passes a row id, a raw
		/// name and a dictionary, and the code then reads the resulting name back from that
		/// dictionary under the same id.
		/// </summary>
		private DuplicateNameManager m_duplicateNameManager = new DuplicateNameManager();

		/// <summary>
		/// Filled by PrepareObjectData with one row per exported object, holding its variable, unit
		/// and fixed columns.
		/// </summary>
		private DataTable m_itemSheetDataTable;

		/// <summary>
		/// Filled by PrepareItemData with one row per exported item.
		/// </summary>
		private DataTable m_groupSheetDataTable;

		/// <summary>
		/// Receives object-step rows in PrepareObjectStepData, only while StepEnable is set.
		/// </summary>
		private DataTable m_stepSheetDataTable;

		/// <summary>
		/// Receives object-resource rows in PrepareObjectResourceData, only while ResourceEnable is
		/// set.
		/// </summary>
		private DataTable m_resourceSheetDataTable;

		private ItemSheet m_itemSheet;

		private GroupSheet m_groupSheet;

		private StepSheet m_stepSheet;

		private ResourceSheet m_resourceSheet;

		/// <summary>
		/// Group ids mapped to selection status, read once in the constructor. PrepareGroupItemData
		/// takes a group only when exportChildren is set or its id is a key here, and takes the
		/// group's whole subtree when the status is Seleted.
		/// </summary>
		private Dictionary<long, SelectedStatus> m_seletedGroups;

		/// <summary>
		/// Returns a column's text for the current source row, or null when the column holds
		/// DBNull, so GetVariableUnit can read from a data reader or a DataRow alike.
		/// </summary>
		public delegate string VariableValueHandler(string name);

		public DataTable ItemSheetDataTable => m_itemSheetDataTable;

		public DataTable GroupSheetDataTable => m_groupSheetDataTable;

		public DataTable StepSheetDataTable => m_stepSheetDataTable;

		public DataTable ResourceSheetDataTable => m_resourceSheetDataTable;

		public List<string> CostVariablesDisplayName => m_costVariables;

		/// <summary>
		/// Creates the four side tables in turn, reporting 0.3, 0.6, 0.9 and 1.0 of the range given
		/// by baseline and capacity through m_progress. Group selection is read once here, while
		/// item selection is read live in PrepareItemData.
		/// </summary>
		public AllDataSheet(int groupLevel, Api.Progress p = null, double baseline = 0.0, double capacity = 0.0)
			: base(groupLevel, p)
		{
			m_itemSheet = new ItemSheet(groupLevel);
			m_itemSheetDataTable = m_itemSheet.CreateItemSheetDataTable();
			UpdateProgress(m_progress, baseline, capacity, 0.3);
			m_groupSheet = new GroupSheet(groupLevel);
			m_groupSheetDataTable = m_groupSheet.CreateGroupSheetDataTable();
			UpdateProgress(m_progress, baseline, capacity, 0.6);
			m_stepSheet = new StepSheet(groupLevel);
			m_stepSheetDataTable = m_stepSheet.CreateStepSheetDataTable();
			UpdateProgress(m_progress, baseline, capacity, 0.9);
			m_resourceSheet = new ResourceSheet(groupLevel);
			m_resourceSheetDataTable = m_resourceSheet.CreateResourceSheetDataTable();
			UpdateProgress(m_progress, baseline, capacity, 1.0);
			ExportSelectedElementManager exportSelectedElementManager = new ExportSelectedElementManager();
			m_seletedGroups = exportSelectedElementManager.GetSelectedGroups();
			m_objectTable = new ObjectTableCache();
		}

		/// <summary>
		/// Resolves the unit of one variable for one row. Non-distribution variables get NoUnits
		/// and fixed units win outright. A Quantity variable takes a unit only on an ObjectTable:
		/// its units column, else its original-units column, else NoUnits; on any other table it
		/// stays NoUnits. Any other purpose reads the units column and, when that is empty, the
		/// inherited value for row_id. Stored text is parsed as a long and cast to the enum, so
		/// non-numeric text makes Convert.ToInt64 throw.
		/// </summary>
		private TakeoffUnits GetVariableUnit(TakeoffTable takeoffTable, TakeoffVariableDefinition variable, long row_id, VariableValueHandler value_handler)
		{
			if (variable.VariableType != VariableType.Distribution)
			{
				return TakeoffUnits.NoUnits;
			}
			if (variable.HasFixedUnits)
			{
				return (TakeoffUnits)variable.FixedUnits;
			}
			TakeoffUnits result = TakeoffUnits.NoUnits;
			if (variable.Purpose == Autodesk.Pelvotor.Api.Takeoff.Purpose.Quantity)
			{
				if (takeoffTable is ObjectTable)
				{
					// value_handler turns DBNull into null, so IsNullOrEmpty covers both missing
					// and empty text. Example: an empty units column and an original-units column
					// of "5" give (TakeoffUnits)5.
					if (string.IsNullOrEmpty(value_handler(variable.UnitsDbColumnName)))
					{
						if (!string.IsNullOrEmpty(value_handler(variable.OriginalUnitsDbColumnName)))
						{
							result = (TakeoffUnits)System.Convert.ToInt64(value_handler(variable.OriginalUnitsDbColumnName));
						}
					}
					else
					{
						result = (TakeoffUnits)System.Convert.ToInt64(value_handler(variable.UnitsDbColumnName));
					}
				}
			}
			else if (string.IsNullOrEmpty(value_handler(variable.UnitsDbColumnName)))
			{
				// Falls back to GetInheritedFieldsValue for this table and row id; an empty result
				// keeps NoUnits.
				CommonUtilities.GetInheritedFieldsValue(takeoffTable.GetTableEnum(), row_id, variable.UnitsDbColumnName, out var columnValue);
				if (!string.IsNullOrEmpty(columnValue))
				{
					result = (TakeoffUnits)System.Convert.ToInt64(columnValue);
				}
			}
			else
			{
				result = (TakeoffUnits)System.Convert.ToInt64(value_handler(variable.UnitsDbColumnName));
			}
			return result;
		}

		/// <summary>
		/// Copies the variables of takeoffTable from a data reader row into allDataSheetRow, and
		/// into rawSheetRow when one is given. Only variables whose display name is already a
		/// column of the all-data row are handled. allDataSheetRow["Row_ID"] must already hold a
		/// numeric id, since the unit lookup and object-name deduplication parse it.
		/// </summary>
		private void FillVariables(TakeoffTable takeoffTable, PelvoTorDataReader sourceRow, DataRow allDataSheetRow, DataRow rawSheetRow)
		{
			Dictionary<long, string> nameCollection = new Dictionary<long, string>();
			foreach (TakeoffVariableDefinition variable in takeoffTable.Variables)
			{
				if (allDataSheetRow.Table.Columns.Contains(variable.DisplayName))
				{
					if (variable.HasFixedUnits && variable.FixedUnits == TakeoffUnits.Foreign)
					{
						CostVariablesDisplayName.Add(variable.DisplayName);
					}
					// Every distribution variable writes its unit column, using an empty string
					// when the unit resolves to NoUnits.
					if (variable.VariableType == VariableType.Distribution)
					{
						long row_id = long.Parse(allDataSheetRow["Row_ID"].ToString());
						// Adapts reader columns to VariableValueHandler, turning DBNull into null.
						TakeoffUnits variableUnit = GetVariableUnit(takeoffTable, variable, row_id, (string column_name) => (!(sourceRow[column_name] is System.DBNull)) ? sourceRow[column_name].ToString() : null);
						string abbrev = string.Empty;
						if (variableUnit != TakeoffUnits.NoUnits)
						{
							LcTkUnit.GetAbbrevByUnit(variableUnit, out abbrev);
						}
						string unitColumnDisplayName = GetUnitColumnDisplayName(variable.DisplayName);
						allDataSheetRow[unitColumnDisplayName] = abbrev;
						if (rawSheetRow != null)
						{
							rawSheetRow[unitColumnDisplayName] = abbrev;
						}
					}
					// A fixed value overrides whatever the source row holds. This branch and the
					// object-step and object-resource branch are the only ones that also write
					// rawSheetRow.
					if (variable.HasFixedValue)
					{
						allDataSheetRow[variable.DisplayName] = variable.FixedValue;
						if (rawSheetRow != null)
						{
							rawSheetRow[variable.DisplayName] = variable.FixedValue;
						}
					}
					else if (takeoffTable is ObjectResourceTable || takeoffTable is ObjectStepTable)
					{
						// On object-step and object-resource tables Quantity values are skipped
						// here; PrepareInputVariable fills them afterwards from the object table
						// cache.
						if (variable.Purpose != Autodesk.Pelvotor.Api.Takeoff.Purpose.Quantity)
						{
							allDataSheetRow[variable.DisplayName] = sourceRow[variable.ValueDbColumnName];
							if (rawSheetRow != null)
							{
								rawSheetRow[variable.DisplayName] = allDataSheetRow[variable.DisplayName];
							}
						}
					}
					else if (takeoffTable is ObjectTable)
					{
						// On an ObjectTable a null quantity falls back to the original-value
						// column, while a null non-quantity value is copied as DBNull.
						if (sourceRow[variable.ValueDbColumnName] is System.DBNull && variable.Purpose == Autodesk.Pelvotor.Api.Takeoff.Purpose.Quantity)
						{
							allDataSheetRow[variable.DisplayName] = sourceRow[variable.OriginalValueDbColumnName];
						}
						else
						{
							allDataSheetRow[variable.DisplayName] = sourceRow[variable.ValueDbColumnName];
						}
						// The object-name variable is passed through the duplicate-name manager
						// and replaced by the name it stores for this row id. nameCollection is
						// local to this call, so only this row's entry is read back.
						if (string.Equals(variable.Name, ExportExcelHelper.ObjectColumnName))
						{
							m_duplicateNameManager.GetNonDuplicateNameCollection(long.Parse(allDataSheetRow["Row_ID"].ToString()), allDataSheetRow[variable.DisplayName].ToString(), ref nameCollection);
							allDataSheetRow[variable.DisplayName] = nameCollection[long.Parse(allDataSheetRow["Row_ID"].ToString())];
						}
					}
					else
					{
						// Items, groups, steps and step resources take the value column as is;
						// rawSheetRow is not written here.
						allDataSheetRow[variable.DisplayName] = sourceRow[variable.ValueDbColumnName];
					}
				}
			}
		}

		/// <summary>
		/// Same logic as the reader overload for a source that is already a DataRow;
		/// PrepareObjectData calls it with rows selected from the object table cache. A change to
		/// one overload needs the same change in the other.
		/// </summary>
		private void FillVariables(TakeoffTable takeoffTable, DataRow sourceRow, DataRow allDataSheetRow, DataRow rawSheetRow)
		{
			Dictionary<long, string> nameCollection = new Dictionary<long, string>();
			foreach (TakeoffVariableDefinition variable in takeoffTable.Variables)
			{
				if (allDataSheetRow.Table.Columns.Contains(variable.DisplayName))
				{
					if (variable.HasFixedUnits && variable.FixedUnits == TakeoffUnits.Foreign)
					{
						CostVariablesDisplayName.Add(variable.DisplayName);
					}
					if (variable.VariableType == VariableType.Distribution)
					{
						long row_id = long.Parse(allDataSheetRow["Row_ID"].ToString());
						TakeoffUnits variableUnit = GetVariableUnit(takeoffTable, variable, row_id, (string column_name) => (!(sourceRow[column_name] is System.DBNull)) ? sourceRow[column_name].ToString() : null);
						string abbrev = string.Empty;
						if (variableUnit != TakeoffUnits.NoUnits)
						{
							LcTkUnit.GetAbbrevByUnit(variableUnit, out abbrev);
						}
						string unitColumnDisplayName = GetUnitColumnDisplayName(variable.DisplayName);
						allDataSheetRow[unitColumnDisplayName] = abbrev;
						if (rawSheetRow != null)
						{
							rawSheetRow[unitColumnDisplayName] = abbrev;
						}
					}
					if (variable.HasFixedValue)
					{
						allDataSheetRow[variable.DisplayName] = variable.FixedValue;
						if (rawSheetRow != null)
						{
							rawSheetRow[variable.DisplayName] = variable.FixedValue;
						}
					}
					else if (takeoffTable is ObjectResourceTable || takeoffTable is ObjectStepTable)
					{
						if (variable.Purpose != Autodesk.Pelvotor.Api.Takeoff.Purpose.Quantity)
						{
							allDataSheetRow[variable.DisplayName] = sourceRow[variable.ValueDbColumnName];
							if (rawSheetRow != null)
							{
								rawSheetRow[variable.DisplayName] = allDataSheetRow[variable.DisplayName];
							}
						}
					}
					else if (takeoffTable is ObjectTable)
					{
						if (sourceRow[variable.ValueDbColumnName] is System.DBNull && variable.Purpose == Autodesk.Pelvotor.Api.Takeoff.Purpose.Quantity)
						{
							allDataSheetRow[variable.DisplayName] = sourceRow[variable.OriginalValueDbColumnName];
						}
						else
						{
							allDataSheetRow[variable.DisplayName] = sourceRow[variable.ValueDbColumnName];
						}
						if (string.Equals(variable.Name, ExportExcelHelper.ObjectColumnName))
						{
							m_duplicateNameManager.GetNonDuplicateNameCollection(long.Parse(allDataSheetRow["Row_ID"].ToString()), allDataSheetRow[variable.DisplayName].ToString(), ref nameCollection);
							allDataSheetRow[variable.DisplayName] = nameCollection[long.Parse(allDataSheetRow["Row_ID"].ToString())];
						}
					}
					else
					{
						allDataSheetRow[variable.DisplayName] = sourceRow[variable.ValueDbColumnName];
					}
				}
			}
		}

		/// <summary>
		/// Builds the empty all-data layout. Row_Type must stay column 0, because the object-step
		/// and object-resource fillers read the row type as dataRow[0]. After Row_ID, WBS,
		/// description and comment come the group columns, one per level: with GroupLevel 3 they
		/// are the group column name suffixed 1, 2 and 3, passed through EscapeSQL. Each variable
		/// from GetVariableList gets a typed column, and each distribution variable also gets a
		/// string unit column.
		/// </summary>
		private DataTable CreateDefaultAllDataTable()
		{
			DataTable dataTable = new DataTable();
			dataTable.Columns.Add("Row_Type");
			dataTable.Columns.Add("Row_ID");
			dataTable.Columns.Add(WBSAndRBSColumnName, typeof(string));
			dataTable.Columns.Add(TKDescription, typeof(string));
			dataTable.Columns.Add(TKComment, typeof(string));
			for (int i = 1; i <= base.GroupLevel; i++)
			{
				dataTable.Columns.Add(TakeoffUtilities.EscapeSQL(ExportExcelHelper.GroupColumnName + i));
			}
			dataTable.Columns.Add(ExportExcelHelper.ItemColumnName, typeof(string));
			dataTable.Columns.Add(ExportExcelHelper.StepColumnName, typeof(string));
			dataTable.Columns.Add(ExportExcelHelper.ResourceColumnName, typeof(string));
			List<TakeoffVariableDefinition> variableList = GetVariableList();
			foreach (TakeoffVariableDefinition item in variableList)
			{
				dataTable.Columns.Add(item.DisplayName, ConvertDbTypeToType(item.ValueDbType));
				if (item.VariableType == VariableType.Distribution)
				{
					string unitColumnDisplayName = GetUnitColumnDisplayName(item.DisplayName);
					dataTable.Columns.Add(unitColumnDisplayName, typeof(string));
				}
			}
			return dataTable;
		}

		/// <summary>
		/// Fills the given Quantity variables of an object-step or object-resource row from the
		/// object table cache, looked up by rowID; the lookup also sets objectId. Any other
		/// tableName, or a null row from the cache, leaves dr untouched. Units come from fixed
		/// units, else the units column, else the original-units column, else none. Values come
		/// from the fixed value converted to a string, else the value column, else the
		/// original-value column.
		/// </summary>
		private void PrepareInputVariable(ref DataRow dr, long rowID, string tableName, bool checkDuplicateName, ref Dictionary<long, string> nameCollection, List<TakeoffVariableDefinition> variableDefinitions)
		{
			DataRow objectRow = null;
			long objectId = -1L;
			if (string.Equals(tableName, DocTakeoff.ObjectSteps.DbTableName))
			{
				objectRow = m_objectTable.GetInputColumnsValue(LcTkTableEnum.LCTKTABLE_OBJECT_STEP, rowID, ref objectId);
			}
			else if (string.Equals(tableName, DocTakeoff.ObjectResources.DbTableName))
			{
				objectRow = m_objectTable.GetInputColumnsValue(LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE, rowID, ref objectId);
			}
			if (objectRow == null)
			{
				return;
			}
			foreach (TakeoffVariableDefinition variableDefinition in variableDefinitions)
			{
				if (variableDefinition.VariableType == VariableType.Distribution)
				{
					TakeoffUnits takeoffUnits = TakeoffUnits.NoUnits;
					if (variableDefinition.HasFixedUnits)
					{
						takeoffUnits = variableDefinition.FixedUnits;
					}
					else if (objectRow[variableDefinition.UnitsDbColumnName] is System.DBNull || string.IsNullOrEmpty(objectRow[variableDefinition.UnitsDbColumnName].ToString()))
					{
						if (!(objectRow[variableDefinition.OriginalUnitsDbColumnName] is System.DBNull) && !string.IsNullOrEmpty(objectRow[variableDefinition.OriginalUnitsDbColumnName].ToString()))
						{
							takeoffUnits = (TakeoffUnits)System.Convert.ToInt64(objectRow[variableDefinition.OriginalUnitsDbColumnName].ToString());
						}
					}
					else
					{
						takeoffUnits = (TakeoffUnits)System.Convert.ToInt64(objectRow[variableDefinition.UnitsDbColumnName].ToString());
					}
					string abbrev = string.Empty;
					if (takeoffUnits != TakeoffUnits.NoUnits)
					{
						LcTkUnit.GetAbbrevByUnit(takeoffUnits, out abbrev);
					}
					string unitColumnDisplayName = GetUnitColumnDisplayName(variableDefinition.DisplayName);
					dr[unitColumnDisplayName] = abbrev;
				}
				if (variableDefinition.HasFixedValue)
				{
					dr[variableDefinition.DisplayName] = CommonUtilities.ConvertFixedValueToString(variableDefinition.FixedValue);
				}
				else if (objectRow[variableDefinition.ValueDbColumnName] is System.DBNull)
				{
					dr[variableDefinition.DisplayName] = objectRow[variableDefinition.OriginalValueDbColumnName];
				}
				else
				{
					dr[variableDefinition.DisplayName] = objectRow[variableDefinition.ValueDbColumnName];
				}
				// Only the object-name variable goes on to deduplication; every other variable is
				// finished once its value is written.
				if (!string.Equals(variableDefinition.Name, ExportExcelHelper.ObjectColumnName))
				{
					continue;
				}
				// Callers make the true call on the all-data row first and the false call on the
				// sheet row second, sharing one nameCollection, so both rows show the same unique
				// name.
				if (checkDuplicateName)
				{
					// objectId is the id returned by the cache lookup and keys nameCollection. It is
					// the same key that the checkDuplicateName false pass reads.
					m_duplicateNameManager.GetNonDuplicateNameCollection(objectId, dr[variableDefinition.DisplayName].ToString(), ref nameCollection);
					dr[variableDefinition.DisplayName] = nameCollection[objectId];
				}
				else if (nameCollection.ContainsKey(objectId))
				{
					// With checkDuplicateName false, a name is reused only if an earlier true call
					// stored one; otherwise the raw value written above stays.
					dr[variableDefinition.DisplayName] = nameCollection[objectId];
				}
			}
		}

		/// <summary>
		/// Exports the object resources attached to one step resource, one all-data row and one
		/// resource-sheet row each. parentDataRow is the step-resource row as it was before its WBS
		/// was replaced by the RBS, so the WBS built here extends the step's WBS. Group, item, step
		/// and resource names are copied from the parent. A row is built for every result but added
		/// only while ResourceEnable is set.
		/// </summary>
		private void PrepareObjectResourceData(ref DataTable dataTable, long stepResoruceID, DataRow parentDataRow)
		{
			string query = "SELECT * FROM {0} Where {2} = {1}";
			query = string.Format(query, DocTakeoff.ObjectResources.DbTableName, stepResoruceID.ToString(), DocTakeoff.ObjectResources.StepResourceId.Name);
			using (PelvotorConnection pelvotorConnection = Application.MainDocument.Database.Value)
			{
				PelvotorCommand pelvotorCommand = pelvotorConnection.CreateCommand();
				pelvotorCommand.CommandText = query;
				Dictionary<long, string> nameCollection = new Dictionary<long, string>();
				// Only Quantity variables go to PrepareInputVariable, matching the ones
				// FillVariables skips on object-resource tables.
				List<TakeoffVariableDefinition> quantityVariables = new List<TakeoffVariableDefinition>();
				foreach (TakeoffVariableDefinition variable in DocTakeoff.ObjectResources.Variables)
				{
					if (variable.Purpose == Autodesk.Pelvotor.Api.Takeoff.Purpose.Quantity)
					{
						quantityVariables.Add(variable);
					}
				}
				using (PelvoTorDataReader pelvoTorDataReader = pelvotorCommand.ExecuteReader())
				{
					while (pelvoTorDataReader.Read())
					{
						DataRow dataRow = dataTable.NewRow();
						DataRow resourceSheetRow = m_resourceSheetDataTable.NewRow();
						dataRow["Row_Type"] = DocTakeoff.ObjectResources.DbTableName;
						dataRow["Row_ID"] = pelvoTorDataReader[DocTakeoff.ObjectResources.RowId.Name];
						FillVariables(DocTakeoff.ObjectResources, pelvoTorDataReader, dataRow, resourceSheetRow);
						PrepareInputVariable(ref dataRow, (long)pelvoTorDataReader[DocTakeoff.ObjectResources.RowId.Name], (string)dataRow[0], checkDuplicateName: true, ref nameCollection, quantityVariables);
						PrepareInputVariable(ref resourceSheetRow, (long)pelvoTorDataReader[DocTakeoff.ObjectResources.RowId.Name], (string)dataRow[0], checkDuplicateName: false, ref nameCollection, quantityVariables);
						string columnValue = m_objectTable.GetWBS(LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE, long.Parse(dataRow["Row_ID"].ToString()));
						// Example: parent WBS A and cached WBS B give A, then WBSSeparator, then
						// B.
						dataRow[WBSAndRBSColumnName] = parentDataRow[WBSAndRBSColumnName].ToString() + ExportExcelHelper.WBSSeparator + columnValue;
						resourceSheetRow[DocTakeoff.Objects.WBS.DisplayName] = dataRow[WBSAndRBSColumnName];
						dataRow[TKComment] = m_objectTable.GetComment(LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE, long.Parse(dataRow["Row_ID"].ToString()));
						resourceSheetRow[TKComment] = dataRow[TKComment];
						FillGroupNames(ref dataRow, parentDataRow);
						FillGroupNames(ref resourceSheetRow, parentDataRow);
						dataRow[ExportExcelHelper.ItemColumnName] = parentDataRow[ExportExcelHelper.ItemColumnName];
						resourceSheetRow[ExportExcelHelper.ItemColumnName] = dataRow[ExportExcelHelper.ItemColumnName];
						dataRow[ExportExcelHelper.StepColumnName] = parentDataRow[ExportExcelHelper.StepColumnName];
						resourceSheetRow[ExportExcelHelper.StepColumnName] = dataRow[ExportExcelHelper.StepColumnName];
						dataRow[ExportExcelHelper.ResourceColumnName] = parentDataRow[ExportExcelHelper.ResourceColumnName];
						resourceSheetRow[ExportExcelHelper.ResourceColumnName] = dataRow[ExportExcelHelper.ResourceColumnName];
						if (ResourceEnable)
						{
							dataTable.Rows.Add(dataRow);
							m_resourceSheetDataTable.Rows.Add(resourceSheetRow);
						}
					}
				}
			}
		}

		/// <summary>
		/// Exports the step resources of each step in stepIDList, whose values are the step rows
		/// used as parents. For each step the reader is fully drained before any nested query runs.
		/// The first pass builds rows, fills the description, falling back to the resource's own
		/// description when the step resource has none, and registers each name. The second pass
		/// reads back unique names, replaces the WBS with the resource's full RBS and recurses into
		/// object resources.
		/// </summary>
		private void PrepareStepResourceData(ref DataTable dataTable, Dictionary<long, DataRow> stepIDList, Api.Progress p = null, double baseline = 0.0, double capacity = 0.0)
		{
			foreach (long key in stepIDList.Keys)
			{
				string query = "SELECT * FROM {0} Where {2} = {1}";
				query = string.Format(query, DocTakeoff.StepResources.DbTableName, key.ToString(), DocTakeoff.StepResources.StepId.Name);
				using (PelvotorConnection pelvotorConnection = Application.MainDocument.Database.Value)
				{
					PelvotorCommand pelvotorCommand = pelvotorConnection.CreateCommand();
					pelvotorCommand.CommandText = query;
					Dictionary<long, string> nameCollection = new Dictionary<long, string>();
					List<DataRow> resourceRows = new List<DataRow>();
					using (PelvoTorDataReader pelvoTorDataReader = pelvotorCommand.ExecuteReader())
					{
						while (pelvoTorDataReader.Read())
						{
							DataRow dataRow = dataTable.NewRow();
							dataRow["Row_Type"] = DocTakeoff.StepResources.DbTableName;
							dataRow["Row_ID"] = pelvoTorDataReader[DocTakeoff.StepResources.RowId.Name];
							FillVariables(DocTakeoff.StepResources, pelvoTorDataReader, dataRow, null);
							FillGroupNames(ref dataRow, stepIDList[key]);
							dataRow[ExportExcelHelper.ItemColumnName] = stepIDList[key][ExportExcelHelper.ItemColumnName].ToString();
							dataRow[ExportExcelHelper.StepColumnName] = stepIDList[key][ExportExcelHelper.StepColumnName].ToString();
							dataRow[WBSAndRBSColumnName] = stepIDList[key][WBSAndRBSColumnName].ToString();
							dataRow[TKComment] = GetComment(pelvoTorDataReader);
							object description = pelvoTorDataReader[DocTakeoff.StepResources.Description.Name];
							if (description is System.DBNull)
							{
								dataRow[TKDescription] = DatabaseUtilities.SelectEntity(LcTkTableEnum.eRESOURCES, (long)pelvoTorDataReader[DocTakeoff.StepResources.ResourceId.Name], DocTakeoff.Resources.Description.Name);
							}
							else
							{
								dataRow[TKDescription] = description.ToString();
							}
							// The name to deduplicate is the resource's name, looked up by
							// ResourceId, not a column of the step resource row.
							string resourceName = DatabaseUtilities.SelectEntity(LcTkTableEnum.eRESOURCES, (long)pelvoTorDataReader[DocTakeoff.StepResources.ResourceId.Name], DocTakeoff.Resources.Name.Name);
							m_duplicateNameManager.GetNonDuplicateNameCollection(long.Parse(dataRow["Row_ID"].ToString()), resourceName, ref nameCollection);
							resourceRows.Add(dataRow);
						}
					}
					UpdateProgress(p, baseline, capacity, 0.1);
					int count = resourceRows.Count;
					int doneCount = 0;
					foreach (DataRow item in resourceRows)
					{
						item[ExportExcelHelper.ResourceColumnName] = nameCollection[long.Parse(item["Row_ID"].ToString())];
						DataRow rowWithStepWbs = dataTable.NewRow();
						// The copy keeps the step's WBS, taken before the next lines overwrite WBS
						// with the RBS, and becomes the parent row of the object resources.
						rowWithStepWbs.ItemArray = (object[])item.ItemArray.Clone();
						long stepResourceId = long.Parse(item["Row_ID"].ToString());
						// The resource id is read again from the step-resource record by row id
						// and parsed as a long; non-numeric text makes long.Parse throw.
						long id = long.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.StepResource, stepResourceId, DocTakeoff.StepResources.ResourceId.Name));
						item[WBSAndRBSColumnName] = ExportExcelHelper.GetFullRBS(id);
						if (ResourceEnable)
						{
							dataTable.Rows.Add(item);
						}
						PrepareObjectResourceData(ref dataTable, long.Parse(item["Row_ID"].ToString()), rowWithStepWbs);
						doneCount++;
						// Progress restarts at 0.1 for each step. Example: with 4 resources, after
						// the second one it reports 0.1 + 2/4 * 0.9 = 0.55.
						UpdateProgress(p, baseline, capacity, 0.1 + (double)doneCount / (double)count * 0.9);
					}
				}
			}
			// A single AddBlankRow closes the whole step-resource block, and only when at least
			// one step was passed in.
			if (stepIDList.Count > 0 && ResourceEnable)
			{
				ExportExcelHelper.AddBlankRow(dataTable);
			}
		}

		/// <summary>
		/// Exports the object steps of one step, one all-data row and one step-sheet row each, with
		/// Quantity values from the object table cache via PrepareInputVariable. Unlike object
		/// resources, no WBS or comment is written. Rows are added only while StepEnable is set;
		/// otherwise they are built and dropped.
		/// </summary>
		private void PrepareObjectStepData(ref DataTable dataTable, long stepID, DataRow parentDataRow)
		{
			string query = "SELECT * FROM {0} Where {2} = {1}";
			query = string.Format(query, DocTakeoff.ObjectSteps.DbTableName, stepID.ToString(), DocTakeoff.ObjectSteps.StepId.Name);
			using (PelvotorConnection pelvotorConnection = Application.MainDocument.Database.Value)
			{
				PelvotorCommand pelvotorCommand = pelvotorConnection.CreateCommand();
				pelvotorCommand.CommandText = query;
				Dictionary<long, string> nameCollection = new Dictionary<long, string>();
				List<TakeoffVariableDefinition> quantityVariables = new List<TakeoffVariableDefinition>();
				foreach (TakeoffVariableDefinition variable in DocTakeoff.ObjectSteps.Variables)
				{
					if (variable.Purpose == Autodesk.Pelvotor.Api.Takeoff.Purpose.Quantity)
					{
						quantityVariables.Add(variable);
					}
				}
				using (PelvoTorDataReader pelvoTorDataReader = pelvotorCommand.ExecuteReader())
				{
					while (pelvoTorDataReader.Read())
					{
						DataRow dataRow = dataTable.NewRow();
						DataRow stepSheetRow = m_stepSheetDataTable.NewRow();
						dataRow["Row_Type"] = DocTakeoff.ObjectSteps.DbTableName;
						dataRow["Row_ID"] = pelvoTorDataReader[DocTakeoff.ObjectSteps.RowId.Name];
						FillVariables(DocTakeoff.ObjectSteps, pelvoTorDataReader, dataRow, stepSheetRow);
						PrepareInputVariable(ref dataRow, (long)pelvoTorDataReader[DocTakeoff.ObjectSteps.RowId.Name], (string)dataRow[0], checkDuplicateName: true, ref nameCollection, quantityVariables);
						PrepareInputVariable(ref stepSheetRow, (long)pelvoTorDataReader[DocTakeoff.ObjectSteps.RowId.Name], (string)dataRow[0], checkDuplicateName: false, ref nameCollection, quantityVariables);
						FillGroupNames(ref dataRow, parentDataRow);
						FillGroupNames(ref stepSheetRow, parentDataRow);
						dataRow[ExportExcelHelper.ItemColumnName] = parentDataRow[ExportExcelHelper.ItemColumnName];
						stepSheetRow[ExportExcelHelper.ItemColumnName] = dataRow[ExportExcelHelper.ItemColumnName];
						dataRow[ExportExcelHelper.StepColumnName] = parentDataRow[ExportExcelHelper.StepColumnName];
						stepSheetRow[ExportExcelHelper.StepColumnName] = dataRow[ExportExcelHelper.StepColumnName];
						if (StepEnable)
						{
							dataTable.Rows.Add(dataRow);
							m_stepSheetDataTable.Rows.Add(stepSheetRow);
						}
					}
				}
			}
		}

		/// <summary>
		/// Exports the steps of each item in itemIDList, whose values are the item rows used as
		/// parents. Per item, the first pass drains the reader, building rows and registering step
		/// names; the second pass sets the unique step name, adds the row when StepEnable is set,
		/// exports its object steps and records the step in stepRows. Every step of every item is
		/// written before any step resource.
		/// </summary>
		private void PrepareStepData(ref DataTable dataTable, Dictionary<long, DataRow> itemIDList, Api.Progress p = null, double baseline = 0.0, double capacity = 0.0)
		{
			Dictionary<long, DataRow> stepRows = new Dictionary<long, DataRow>();
			foreach (long key in itemIDList.Keys)
			{
				string query = "SELECT * FROM {0} Where {2} = {1}";
				query = string.Format(query, DocTakeoff.Steps.DbTableName, key.ToString(), DocTakeoff.Steps.ItemId.Name);
				using (PelvotorConnection pelvotorConnection = Application.MainDocument.Database.Value)
				{
					PelvotorCommand pelvotorCommand = pelvotorConnection.CreateCommand();
					pelvotorCommand.CommandText = query;
					Dictionary<long, string> nameCollection = new Dictionary<long, string>();
					List<DataRow> stepRowList = new List<DataRow>();
					using (PelvoTorDataReader pelvoTorDataReader = pelvotorCommand.ExecuteReader())
					{
						while (pelvoTorDataReader.Read())
						{
							DataRow dataRow = dataTable.NewRow();
							dataRow["Row_Type"] = DocTakeoff.Steps.DbTableName;
							dataRow["Row_ID"] = pelvoTorDataReader[DocTakeoff.Steps.RowId.Name];
							FillVariables(DocTakeoff.Steps, pelvoTorDataReader, dataRow, null);
							FillGroupNames(ref dataRow, itemIDList[key]);
							dataRow[ExportExcelHelper.ItemColumnName] = itemIDList[key][ExportExcelHelper.ItemColumnName].ToString();
							dataRow[WBSAndRBSColumnName] = itemIDList[key][WBSAndRBSColumnName].ToString();
							dataRow[TKComment] = GetComment(pelvoTorDataReader);
							dataRow[TKDescription] = pelvoTorDataReader[DocTakeoff.Steps.Description.Name];
							string stepName = pelvoTorDataReader[DocTakeoff.Steps.Name.Name].ToString();
							m_duplicateNameManager.GetNonDuplicateNameCollection(long.Parse(dataRow["Row_ID"].ToString()), stepName, ref nameCollection);
							stepRowList.Add(dataRow);
						}
					}
					UpdateProgress(p, baseline, capacity, 0.1);
					int count = stepRowList.Count;
					int doneCount = 0;
					foreach (DataRow item in stepRowList)
					{
						item[ExportExcelHelper.StepColumnName] = nameCollection[long.Parse(item["Row_ID"].ToString())];
						if (StepEnable)
						{
							dataTable.Rows.Add(item);
						}
						PrepareObjectStepData(ref dataTable, long.Parse(item["Row_ID"].ToString()), item);
						// stepRows collects steps even while StepEnable is off, so step resources
						// still get their parent rows. Dictionary.Add throws on a repeated row id.
						stepRows.Add(long.Parse(item["Row_ID"].ToString()), item);
						doneCount++;
						// Example: with 3 steps for this item, after the first one it reports 0.1
						// + 1/3 * 0.3 = 0.2.
						UpdateProgress(p, baseline, capacity, 0.1 + (double)doneCount / (double)count * 0.3);
					}
				}
			}
			UpdateProgress(p, baseline, capacity, 0.4);
			if (stepRows.Count > 0 && StepEnable)
			{
				ExportExcelHelper.AddBlankRow(dataTable);
			}
			if (ResourceEnable)
			{
				// Example: baseline 0 and capacity 1 give the step resources baseline 0.4 and
				// capacity 0.6.
				PrepareStepResourceData(ref dataTable, stepRows, p, baseline + capacity * 0.4, capacity * 0.6);
			}
		}

		/// <summary>
		/// Exports the cached objects whose parent column equals itemID, using a DataTable.Select
		/// filter of the form "[column]=42" for itemID 42. The first pass fills variables and the
		/// full WBS. The second copies variable and unit columns into an item-sheet row,
		/// deduplicates the object name with a fresh nameCollection and fills the sheet's fixed
		/// columns. Object rows are added regardless of StepEnable or ResourceEnable.
		/// </summary>
		private void PrepareObjectData(ref DataTable dataTable, long itemID, DataRow parentDataRow)
		{
			DataRow[] objectRows = m_objectTable.ObjectDataTable.Select("[" + DocTakeoff.Objects.Parent.Name + "]" + "=" + itemID);
			List<DataRow> allDataRows = new List<DataRow>();
			foreach (DataRow objectRow in objectRows)
			{
				DataRow allDataRow = dataTable.NewRow();
				allDataRow["Row_Type"] = DocTakeoff.Objects.DbTableName;
				allDataRow["Row_ID"] = objectRow[DocTakeoff.Objects.RowId.Name];
				FillVariables(DocTakeoff.Objects, objectRow, allDataRow, null);
				m_itemSheet.FillFixedColumnsCellValue(parentDataRow, objectRow, DocTakeoff.Objects.WBS.Name, allDataRow, WBSAndRBSColumnName, fullWBS: true);
				allDataRows.Add(allDataRow);
			}
			Dictionary<long, string> nameCollection = new Dictionary<long, string>();
			foreach (DataRow current in allDataRows)
			{
				DataRow itemSheetRow = ItemSheetDataTable.NewRow();
				foreach (TakeoffVariableDefinition variable in DocTakeoff.Objects.Variables)
				{
					if (variable.VariableType == VariableType.Distribution)
					{
						string unitColumnDisplayName = GetUnitColumnDisplayName(variable.DisplayName);
						itemSheetRow[unitColumnDisplayName] = current[unitColumnDisplayName];
					}
					itemSheetRow[variable.DisplayName] = current[variable.DisplayName];
					if (string.Equals(variable.Name, ExportExcelHelper.ObjectColumnName) && current[variable.DisplayName].ToString() != null)
					{
						m_duplicateNameManager.GetNonDuplicateNameCollection(long.Parse(current["Row_ID"].ToString()), current[variable.DisplayName].ToString(), ref nameCollection);
						current[variable.DisplayName] = nameCollection[long.Parse(current["Row_ID"].ToString())];
						itemSheetRow[variable.DisplayName] = current[variable.DisplayName];
					}
				}
				// Reads the WBS column of the all-data row into the sheet's WBS column, this time
				// with fullWBS false.
				m_itemSheet.FillFixedColumnsCellValue(parentDataRow, current, WBSAndRBSColumnName, itemSheetRow, DocTakeoff.Objects.WBS.Name, fullWBS: false);
				dataTable.Rows.Add(current);
				ItemSheetDataTable.Rows.Add(itemSheetRow);
			}
		}

		/// <summary>
		/// Exports the items whose parent is groupID, or root items when groupID is null; the query
		/// uses "is" in both cases, for example "is 42" or "is null". The first pass drains the
		/// reader, fills variables and fixed columns and registers item names. The second sets
		/// unique names, adds each item followed by its objects, and copies it into a group-sheet
		/// row. One blank row follows the items, then all their steps use 0.4 to 1.0 of the range.
		/// </summary>
		private void PrepareItemData(ref DataTable dataTable, long? groupID, DataRow parentDataRow, bool exportChildren, Api.Progress p = null, double baseline = 0.0, double capacity = 0.0)
		{
			string query = "SELECT * FROM {0} Where {2} is {1}";
			query = string.Format(query, DocTakeoff.Items.DbTableName, groupID.HasValue ? groupID.ToString() : "null", DocTakeoff.Items.Parent.Name);
			using (PelvotorConnection pelvotorConnection = Application.MainDocument.Database.Value)
			{
				PelvotorCommand pelvotorCommand = pelvotorConnection.CreateCommand();
				pelvotorCommand.CommandText = query;
				Dictionary<long, string> nameCollection = new Dictionary<long, string>();
				List<DataRow> itemRowList = new List<DataRow>();
				Dictionary<long, DataRow> itemRows = new Dictionary<long, DataRow>();
				using (PelvoTorDataReader pelvoTorDataReader = pelvotorCommand.ExecuteReader())
				{
					while (pelvoTorDataReader.Read())
					{
						long itemId = (long)pelvoTorDataReader[DocTakeoff.Items.RowId.Name];
						// Without exportChildren only items in the current selection are taken,
						// read live from DocTakeoff.CurrentSelection.
						if (exportChildren || DocTakeoff.CurrentSelection.Items.Contains(itemId))
						{
							DataRow dataRow = dataTable.NewRow();
							dataRow["Row_Type"] = DocTakeoff.Items.DbTableName;
							dataRow["Row_ID"] = pelvoTorDataReader[DocTakeoff.Items.RowId.Name];
							FillVariables(DocTakeoff.Items, pelvoTorDataReader, dataRow, null);
							m_groupSheet.FillFixedColumnsCellValue(parentDataRow, pelvoTorDataReader, dataRow);
							m_duplicateNameManager.GetNonDuplicateNameCollection(long.Parse(dataRow["Row_ID"].ToString()), pelvoTorDataReader[DocTakeoff.Items.Name.Name].ToString(), ref nameCollection);
							itemRowList.Add(dataRow);
						}
					}
				}
				UpdateProgress(p, baseline, capacity, 0.1);
				int count = itemRowList.Count;
				int doneCount = 0;
				foreach (DataRow itemRow in itemRowList)
				{
					DataRow groupSheetRow = m_groupSheetDataTable.NewRow();
					foreach (TakeoffVariableDefinition variable in DocTakeoff.Items.Variables)
					{
						if (variable.VariableType == VariableType.Distribution)
						{
							string unitColumnDisplayName = GetUnitColumnDisplayName(variable.DisplayName);
							groupSheetRow[unitColumnDisplayName] = itemRow[unitColumnDisplayName];
						}
						groupSheetRow[variable.DisplayName] = itemRow[variable.DisplayName];
					}
					// Root items have no parent row, so the group columns of their group-sheet row
					// stay unset.
					if (parentDataRow != null)
					{
						FillGroupNames(ref groupSheetRow, parentDataRow);
					}
					groupSheetRow[DocTakeoff.Items.WBS.DisplayName] = itemRow[WBSAndRBSColumnName].ToString();
					groupSheetRow[TKComment] = itemRow[TKComment];
					groupSheetRow[TKDescription] = itemRow[TKDescription];
					itemRow[ExportExcelHelper.ItemColumnName] = nameCollection[long.Parse(itemRow["Row_ID"].ToString())];
					groupSheetRow[ExportExcelHelper.ItemColumnName] = itemRow[ExportExcelHelper.ItemColumnName];
					dataTable.Rows.Add(itemRow);
					m_groupSheetDataTable.Rows.Add(groupSheetRow);
					// Objects are exported right after their item, so each item row is followed
					// directly by its object rows.
					PrepareObjectData(ref dataTable, long.Parse(itemRow["Row_ID"].ToString()), itemRow);
					itemRows.Add(long.Parse(itemRow["Row_ID"].ToString()), itemRow);
					doneCount++;
					UpdateProgress(p, baseline, capacity, 0.1 + (double)doneCount / (double)count * 0.3);
				}
				UpdateProgress(p, baseline, capacity, 0.4);
				if (itemRows.Count > 0)
				{
					ExportExcelHelper.AddBlankRow(dataTable);
				}
				PrepareStepData(ref dataTable, itemRows, p, baseline + capacity * 0.4, capacity * 0.6);
			}
		}

		/// <summary>
		/// Exports the groups under groupID at currentGroupLevel and recurses one level deeper per
		/// group, stopping after base.GroupLevel; deeper groups and their items are never reached.
		/// Each group row is followed by a blank row, then its items, then its subgroups. Nested
		/// calls get no Progress, so only the outermost call reports. The level-1 call then exports
		/// root items in the range from 0.9 to the end. With GroupLevel 0 no groups are queried and
		/// only root items are exported.
		/// </summary>
		public void PrepareGroupItemData(ref DataTable dataTable, long? groupID, DataRow parentDataRow, int currentGroupLevel, bool exportChildren, Api.Progress p = null, double baseline = 0.0, double capacity = 0.0)
		{
			if (currentGroupLevel <= base.GroupLevel)
			{
				string query = "SELECT * FROM {0} Where {2} is {1}";
				query = string.Format(query, DocTakeoff.ItemGroups.DbTableName, groupID.HasValue ? groupID.ToString() : "null", DocTakeoff.ItemGroups.Parent.Name);
				using (PelvotorConnection pelvotorConnection = Application.MainDocument.Database.Value)
				{
					PelvotorCommand pelvotorCommand = pelvotorConnection.CreateCommand();
					pelvotorCommand.CommandText = query;
					Dictionary<long, string> nameCollection = new Dictionary<long, string>();
					List<DataRow> groupRows = new List<DataRow>();
					using (PelvoTorDataReader pelvoTorDataReader = pelvotorCommand.ExecuteReader())
					{
						while (pelvoTorDataReader.Read())
						{
							long groupId = (long)pelvoTorDataReader[DocTakeoff.ItemGroups.RowId.Name];
							// A group is taken only if exportChildren is set or its id is a key of
							// m_seletedGroups.
							if (exportChildren || m_seletedGroups.ContainsKey(groupId))
							{
								DataRow dataRow = dataTable.NewRow();
								dataRow["Row_Type"] = DocTakeoff.ItemGroups.DbTableName;
								dataRow["Row_ID"] = pelvoTorDataReader[DocTakeoff.ItemGroups.RowId.Name];
								FillVariables(DocTakeoff.ItemGroups, pelvoTorDataReader, dataRow, null);
								FillFixedColumnsCellValue(parentDataRow, currentGroupLevel, pelvoTorDataReader, dataRow);
								m_duplicateNameManager.GetNonDuplicateNameCollection(long.Parse(dataRow["Row_ID"].ToString()), pelvoTorDataReader[DocTakeoff.ItemGroups.Name.Name].ToString(), ref nameCollection);
								groupRows.Add(dataRow);
							}
						}
					}
					UpdateProgress(p, baseline, capacity, 0.1);
					string groupColumnName = ExportExcelHelper.GroupColumnName + currentGroupLevel;
					int count = groupRows.Count;
					int doneCount = 0;
					foreach (DataRow groupRow in groupRows)
					{
						// The group's own level column is set before the recursive calls, so its
						// children copy a filled value in FillFixedColumnsCellValue.
						groupRow[groupColumnName] = nameCollection[long.Parse(groupRow["Row_ID"].ToString())];
						dataTable.Rows.Add(groupRow);
						ExportExcelHelper.AddBlankRow(dataTable);
						bool exportGroupChildren = false;
						// When exportChildren is false the group passed the filter only because
						// its id is a key, so the indexer cannot miss; when it is true the ||
						// skips the lookup. A group with status Seleted passes true to its items
						// and subgroups, while any other status leaves them filtered one by one.
						if (exportChildren || m_seletedGroups[long.Parse(groupRow["Row_ID"].ToString())] == SelectedStatus.Seleted)
						{
							exportGroupChildren = true;
						}
						PrepareItemData(ref dataTable, long.Parse(groupRow["Row_ID"].ToString()), groupRow, exportGroupChildren, null, 0.0, 0.0);
						PrepareGroupItemData(ref dataTable, long.Parse(groupRow["Row_ID"].ToString()), groupRow, currentGroupLevel + 1, exportGroupChildren, null, 0.0, 0.0);
						doneCount++;
						// Example: with 4 groups, after the third one it reports 0.1 + 3/4 * 0.8 =
						// 0.7.
						UpdateProgress(p, baseline, capacity, 0.1 + (double)doneCount / (double)count * 0.8);
					}
				}
			}
			UpdateProgress(p, baseline, capacity, 0.9);
			if (currentGroupLevel == 1)
			{
				PrepareItemData(ref dataTable, null, null, exportChildren, p, baseline + capacity * 0.9, capacity * 0.09999999999999998);
			}
			UpdateProgress(p, baseline, capacity, 1.0);
		}

		/// <summary>
		/// Builds the layout, reports 0.01 and gives the rest of the range to the level-1 group
		/// walk. The side tables and the cost-variable list are fields, so their contents
		/// accumulate across calls on the same instance.
		/// </summary>
		public DataTable PrepareAllDataSheetData(bool exportChildren, Api.Progress p = null, double baseline = 0.0, double capacity = 0.0)
		{
			DataTable dataTable = CreateDefaultAllDataTable();
			UpdateProgress(p, baseline, capacity, 0.01);
			// Example: baseline 10 and capacity 50 give the walk baseline 10.5 and capacity 49.5.
			PrepareGroupItemData(ref dataTable, null, null, 1, exportChildren, p, baseline + capacity * 0.01, capacity * 0.99);
			UpdateProgress(p, baseline, capacity, 1.0);
			return dataTable;
		}

		/// <summary>
		/// Fills WBS, comment and description of a group row and, for nested groups, the group
		/// columns of levels 1 to currentGroupLevel - 1 copied from parentDataRow. Example: at
		/// level 3 the columns for levels 1 and 2 come from the parent, and WBS is the parent's
		/// WBS, then WBSSeparator, then the group's own WBS. A top-level group, with a null
		/// parentDataRow, keeps only its own WBS.
		/// </summary>
		private void FillFixedColumnsCellValue(DataRow parentDataRow, int currentGroupLevel, PelvoTorDataReader dataReader, DataRow dr)
		{
			if (parentDataRow != null)
			{
				for (int i = 1; i < currentGroupLevel; i++)
				{
					string columnName = ExportExcelHelper.GroupColumnName + i;
					dr[columnName] = parentDataRow[columnName];
				}
				dr[WBSAndRBSColumnName] = parentDataRow[WBSAndRBSColumnName]?.ToString() + ExportExcelHelper.WBSSeparator + dataReader[DocTakeoff.ItemGroups.WBS.Name].ToString();
				dr[TKComment] = GetComment(dataReader);
				// A DBNull description becomes an empty string through ToString.
				dr[TKDescription] = dataReader[DocTakeoff.ItemGroups.Description.Name].ToString();
			}
			else
			{
				dr[WBSAndRBSColumnName] = dataReader[DocTakeoff.ItemGroups.WBS.Name].ToString();
				dr[TKComment] = GetComment(dataReader);
				dr[TKDescription] = dataReader[DocTakeoff.ItemGroups.Description.Name].ToString();
			}
		}
	}
}
