/*
 * Produces the resource-level sheet, with one row per object resource.
 * CreateResourceSheetDataTable fixes the columns. PrepareResourceSheetData joins objects, their
 * steps and the step resources, then fills group, item, step and resource names row by row through
 * lookups keyed on the resource, step and object IDs. Those ID columns exist only for the lookups
 * and are removed before the table is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Excel
{
  public class ResourceSheet : SheetBase
  {
    /// <summary>
    /// These column names serve both in the join condition and as lookup keys, and are removed from
    /// the finished table.
    /// </summary>
    private const string ObjectStepIDColumnName = "ObjectStepID";

    private const string StepResourceIDColumnName = "StepResourceID";

    private const string ObjectIDColumnName = "ObjectID";

    public ResourceSheet(int groupLevel, Progress p = null, double baseline = 0.0, double capacity = 0.0)
        : base(groupLevel, p)
    {
    }

    private ObjectResourceTable ObjectResourceTable
    {
        get { return DocTakeoff.ObjectResources; }
    }

    public DataTable CreateResourceSheetDataTable()
    {
      DataTable datatable = new DataTable();
      datatable.Columns.Add(DocTakeoff.Objects.WBS.DisplayName, typeof (string));
      datatable.Columns.Add(DocTakeoff.Objects.Comment.DisplayName, typeof (string));
      foreach (string columnName in GetGroupNames())
      {
        datatable.Columns.Add(columnName, typeof (string));
      }
      datatable.Columns.Add(ExportExcelHelper.ItemColumnName, typeof (string));
      datatable.Columns.Add(ExportExcelHelper.StepColumnName, typeof(string));
      datatable.Columns.Add(ExportExcelHelper.ResourceColumnName, typeof(string));

      foreach (TakeoffVariableDefinition tvd in ObjectResourceTable.Variables)
      {
        datatable.Columns.Add(tvd.DisplayName, ConvertDbTypeToType(tvd.ValueDbType));
        if (tvd.VariableType == VariableType.Number)
        {
          string unitColumnName = GetUnitColumnDisplayName(tvd.DisplayName);
          datatable.Columns.Add(unitColumnName, typeof (string));
        }
      }
      return datatable;
    }

    public DataTable PrepareResourceSheetData()
    {
      StringBuilder variableSqlBuilder = new StringBuilder();

      foreach (TakeoffVariableDefinition tvd in ObjectResourceTable.Variables)
      {
        // Non-input variables are read from the object resources table and input variables from
        // the objects table, so each fragment is qualified by the table that holds it.
        if (tvd.Purpose != Purpose.Input)
        {
          variableSqlBuilder.Append(BuildVariablesSQLCommand(tvd, DocTakeoff.ObjectResources.DbTableName));
        }
        else
        {
          variableSqlBuilder.Append(BuildInputVariablesSQLCommand(tvd, DocTakeoff.Objects.DbTableName));
        }
      }
      // Drops the comma before From; an empty builder, meaning no variables, would make Remove
      // throw.
      variableSqlBuilder.Remove(variableSqlBuilder.Length - 2, 1);

      // The three-table join links each object to its steps through ObjectID, and each step to its
      // resources through ObjectStepID. Item, Step and Resource are selected as nulls and filled
      // in the loop below.
      string strSQL = string.Format(
        "Select {0}.{1}, {2}, {3}, {4} null as '{5}', null as '{6}', null as '{7}', {8}From {9}, {10}, {0} Where {9}.{1} = {10}.{11} And {10}.{1} = {0}.{2}",
        DocTakeoff.ObjectResources.DbTableName,
        IDColumnName,
        ObjectStepIDColumnName,
        StepResourceIDColumnName,
        BuildGroupsSQLCommand(),
        ExportExcelHelper.ItemColumnName,
        ExportExcelHelper.StepColumnName,
        ExportExcelHelper.ResourceColumnName,
        variableSqlBuilder,
        DocTakeoff.Objects.DbTableName,
        DocTakeoff.ObjectSteps.DbTableName,
         ObjectIDColumnName);
      PelvotorCommand cmd = new PelvotorCommand(strSQL, Application.MainDocument.Database.Value);
      PelvotorDataAdapter da = new PelvotorDataAdapter(cmd);
      DataTable table = new DataTable();
      da.Fill(table);
      foreach (DataRow row in table.Rows)
      {
        // The object ID is fetched from the object step record as text and parsed, so a
        // non-numeric value makes long.Parse throw.
        long objectId =
          long.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.LCTKTABLE_OBJECT_STEP, (long)row[ObjectStepIDColumnName],
                                                   DocTakeoff.ObjectSteps.ObjectId.Name));

        long? groupId = null;
        CommonUtilities.GetGroupNameOfObject(objectId, out groupId);
        if (groupId != null)
        {
          Dictionary<int, string> allGroupLevelName = GetAllGroupLevelName((long)groupId);
          // The level map is reversed here too: with two levels, Group1 takes key 2 and Group2
          // takes key 1.
          for (int i = allGroupLevelName.Count; i > 0; i--)
          {
            string groupColumnName = "Group" + (allGroupLevelName.Count - i + 1);
            row[groupColumnName] = allGroupLevelName[i];
          }
        }


        string itemName = string.Empty;
        long itemId = -1;
        itemName = CommonUtilities.GetItemNameOfObject(objectId, out itemId);

        row[ExportExcelHelper.ItemColumnName] = itemName;

        string stepName = string.Empty;
        stepName = CommonUtilities.GetStepNameOfObjectStep((long)row[ObjectStepIDColumnName]);

        row[ExportExcelHelper.StepColumnName] = stepName;

        string resourceName = string.Empty;
        // Resource names are resolved from the object resource row's own ID, step names from its
        // step ID, and item names from the object ID.
        resourceName = CommonUtilities.GetResourceNameOfObjectResource((long) row[IDColumnName]);

        row[ExportExcelHelper.ResourceColumnName] = resourceName;
      }
      table.Columns.Remove(IDColumnName);
      table.Columns.Remove(ObjectStepIDColumnName);
      table.Columns.Remove(StepResourceIDColumnName);
      return table;
    }
  }
}
