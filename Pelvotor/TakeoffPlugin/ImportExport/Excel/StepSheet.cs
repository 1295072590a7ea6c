using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;


namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Excel
{
    /// <summary>
    /// Represents the details specific to sheet 'Steps'.
    /// </summary>
    public class StepSheet : SheetBase
    {
        /// <summary>
        /// The name of the object id column.
        /// </summary>
        private const string ObjectIDColumnName = "ObjectID";

        /// <summary>
        /// The name of the step id column.
        /// </summary>
        private const string StepIDColumnName = "StepID";

        /// <summary>
        /// The constructor of StepSheet class.
        /// </summary>
        /// <param name="groupLevel">The number of group columns.</param>
        /// <param name="p">The progress control.</param>
        /// <param name="baseline">The baseline progress value.</param>
        /// <param name="capacity">The capacity of progress value.</param>
        public StepSheet(int groupLevel, Progress p = null, double baseline = 0, double capacity = 0)
            : base(groupLevel, p)
        {
        }

        /// <summary>
        /// Gets the object step table.
        /// </summary>
        private ObjectStepTable ObjectStepTable
        {
            // Read on every access, so it always reflects the current document's takeoff.
            get { return DocTakeoff.ObjectSteps; }
        }

        /// <summary>
        /// Creates the step sheet data table.
        /// </summary>
        /// <returns>The data table of step sheet.</returns>
        public DataTable CreateStepSheetDataTable()
        {
            // Creates the data table.
            DataTable stepSheetTable = new DataTable();

            // Add existing group columns to data table.
            foreach (string groupName in GetGroupNames())
            {
                stepSheetTable.Columns.Add(groupName, typeof(string));
            }

            // Adds the 'Items' column for the step details.
            stepSheetTable.Columns.Add(ExportExcelHelper.ItemColumnName, typeof(string));
            // Adds the 'Task Type' column for the step details.
            stepSheetTable.Columns.Add(ExportExcelHelper.StepColumnName, typeof(string));

            // Adds the columns of variables.
            foreach (TakeoffVariableDefinition variableDefinition in ObjectStepTable.Variables)
            {
                // Column type follows the variable's database type so exported cells keep numeric
                // values numeric.
                stepSheetTable.Columns.Add(variableDefinition.DisplayName, ConvertDbTypeToType(variableDefinition.ValueDbType));

                // Adds the column of quantity unit.
                if (variableDefinition.VariableType == VariableType.QuantityMeasure)
                {
                    // A quantity-measure variable gets a second text column right after its value
                    // column, so the table layout must match the order in which the query below
                    // emits the value and unit fields.
                    string unitColumnName = GetUnitColumnDisplayName(variableDefinition.DisplayName);
                    stepSheetTable.Columns.Add(unitColumnName, typeof(string));
                }
            }

            return stepSheetTable;
        }

        /// <summary>
        /// Prepare the data of step sheet for export.
        /// </summary>
        /// <returns>The data of step sheet.</returns>
        public DataTable PrepareStepSheetData()
        {
            // Builds the command text of SQL statement for variables.
            StringBuilder variablesCommandText = new StringBuilder();
            foreach (TakeoffVariableDefinition variableDefinition in ObjectStepTable.Variables)
            {
                if (variableDefinition.Purpose != Purpose.Temporary)
                {
                    variablesCommandText.Append(BuildVariablesSQLCommand(variableDefinition,ObjectStepTable.DbTableName));
                }
                else
                {
                    // Temporary variables are read from the object table rather than the object
                    // step table, which is why both tables are joined below.
                    variablesCommandText.Append(BuildInputVariablesSQLCommand(variableDefinition,DocTakeoff.Objects.DbTableName));
                }
            }
            // Each appended variable fragment ends in a comma and a trailing character; removing
            // the second-to-last character drops the final comma so the select list ends cleanly
            // before "From". With no variables this would run on an empty builder and throw.
            variablesCommandText.Remove(variablesCommandText.Length - 2, 1);

            // Builds the command text of SQL statement.
            string commandText = String.Format("Select {0}, {1}, {2} null as '{3}', null as '{4}', {5}",
                StepIDColumnName,
                ObjectIDColumnName,
                BuildGroupsSQLCommand(),
                ExportExcelHelper.ItemColumnName,
                ExportExcelHelper.StepColumnName,
                variablesCommandText);
            // The join keeps only object rows that have at least one step, giving one output row
            // per object step.
            commandText += String.Format("From {0}, {1} Where {0}.{2} = {1}.{3}",
                 DocTakeoff.Objects.DbTableName,
                ObjectStepTable.DbTableName,
                 IDColumnName,
                 ObjectIDColumnName);

            // Gets the step datatable in takeoff workbook.
            PelvotorCommand cmd = new PelvotorCommand(commandText, Autodesk.Pelvotor.Api.Application.MainDocument.Database.Value);
            PelvotorDataAdapter dataAdapter = new PelvotorDataAdapter(cmd);
            DataTable stepDataTable = new DataTable();
            dataAdapter.Fill(stepDataTable);

            // Adds item and variables.
            foreach (DataRow stepRow in stepDataTable.Rows)
            {
                // Gets group info.
                long? groupId = null;
                // Objects without a group keep null in every group column.
                CommonUtilities.GetGroupNameOfObject((long)stepRow[ObjectIDColumnName], out groupId);
                if (groupId.HasValue)
                {
                    Dictionary<int, string> groupLevelNames = GetAllGroupLevelName(groupId.Value);
                    // Group levels are written in reverse: with three levels, level 3 goes to
                    // group column 1 and level 1 to group column 3, so the outermost group fills
                    // the first column.
                    for (int level = groupLevelNames.Count; level > 0; level--)
                    {
                        string groupColumnName = ExportExcelHelper.GroupColumnName + (groupLevelNames.Count - level + 1).ToString();
                        stepRow[groupColumnName] = groupLevelNames[level].ToString();
                    }
                }

                // Gets item info,
                string itemName = string.Empty;
                long itemRowID = -1;
                itemName = CommonUtilities.GetItemNameOfObject((long)stepRow[ObjectIDColumnName], out itemRowID);
                stepRow[ExportExcelHelper.ItemColumnName] = itemName;
                // Gets step info.
                stepRow[ExportExcelHelper.StepColumnName] = DatabaseUtilities.SelectEntity(LcTkTableEnum.LcTkTableStep, (long)stepRow[StepIDColumnName], DocTakeoff.Steps.Name.Name);
            }

            // Removes useless value columns.
            stepDataTable.Columns.Remove(StepIDColumnName);
            // The id columns are needed only to look up group, item and step names in the loop
            // above, so they are dropped only after it has finished.
            stepDataTable.Columns.Remove(ObjectIDColumnName);

            return stepDataTable;
        }
    }
}
