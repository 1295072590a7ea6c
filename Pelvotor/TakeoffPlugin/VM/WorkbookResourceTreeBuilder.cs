/*
 * Builds the workbook resource tree of resource groups, resources and step resources.
 * Step-resource rows show a name taken from their step. XML configurations show the item name, and
 * UAC configurations show "item (label: step)". Before the base fill, one join query loads names
 * for all steps into a cache unit, and each filled row then reads its name from it.
 * GetNameForStepResourceFromStepId is registered with that cache unit as a per-step lookup. Item
 * and step updates go to UpdateStepResourceName, which rewrites the names of the affected
 * step-resource rows.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Api.Takeoff;
    using Autodesk.Pelvotor.TakeoffPlugin.Configuration;
    using Autodesk.Pelvotor.TakeoffPlugin.Queries;
    using Autodesk.Pelvotor.TakeoffPlugin.Utils;
    using Lorravex = Autodesk.Pelvotor.Api;

    public class WorkbookResourceTreeBuilder : TreeTableBuilder
    {

        /// <summary>
        /// Cache of display names keyed by step id.
        /// </summary>
        private DatabaseCacheUnit m_GetNameForStepResourceFromStepId;
        public WorkbookResourceTreeBuilder()
           : base()
        {
            // Adds a StepId column whose default is the literal '0'. FillNameForStepResource later
            // parses this value as a long.
            ExtensionColumnsMap.Add(TreeTableEnum.StepId, "'0'");
            m_GetNameForStepResourceFromStepId = DBCache.RegistCacheUnit("GetNameForStepResourceFromStepId", GetNameForStepResourceFromStepId);

            ExtensionColumnsMap.Add(TreeTableEnum.MarkupVisibilityLocked, "''");
            DatabaseInvalidColumns.Add(TreeTableEnum.MarkupVisibilityLocked.ToString());
        }

        /// <summary>
        /// Resource groups nest under resource groups, resources sit under groups, and step
        /// resources hang under resources through the ResourceId column.
        /// </summary>
        protected override void DefineTableHierarchy()
        {
            m_descriptions = new Dictionary<LcTkTableEnum, TableDesc>();

            var d4 = new TableDesc(LcTkTableEnum.eRESOURCE_GROUPS, LcTkTableEnum.eRESOURCE_GROUPS, LcTkTableEnum.eRESOURCE_GROUPS, LcTkUtility.ConfigTableParentColumnName, LcTkUtility.ConfigTableRBSColumnName, LcTkUtility.ConfigTableNameColumnName, true);
            var d3 = new TableDesc(LcTkTableEnum.eRESOURCES, LcTkTableEnum.eRESOURCE_GROUPS, LcTkTableEnum.eRESOURCE_GROUPS, LcTkUtility.ConfigTableParentColumnName, LcTkUtility.ConfigTableRBSColumnName, LcTkUtility.ConfigTableNameColumnName, true);
            var d1 = new TableDesc(LcTkTableEnum.StepResource, LcTkTableEnum.eRESOURCES, LcTkTableEnum.eRESOURCES, DocTakeoff.StepResources.ResourceId.Name, string.Empty, string.Empty, false);

            m_descriptions.Add(d4.TableName, d4);
            m_descriptions.Add(d3.TableName, d3);
            m_descriptions.Add(d1.TableName, d1);
        }

        protected override void RefineDataRowAfterFill(DataRow row, object userData)
        {
            base.RefineDataRowAfterFill(row, userData);
            FillNameForStepResource(row);
        }

        /// <summary>
        /// The name cache is filled first, so that RefineDataRowAfterFill can find names while the
        /// base fill creates rows.
        /// </summary>
        public override void FillTableData(Lorravex.Data.PelvotorConnection connection)
        {
            SupplyStepResourceNameCache();
            base.FillTableData(connection);
        }

        /// <summary>
        /// Joins steps to items on the item id. Only XML configurations use the bare item name.
        /// Every other configuration type gets the combined name here, while
        /// GetNameForStepResourceFromStepId returns null for types other than UAC and XML.
        /// </summary>
        private void SupplyStepResourceNameCache()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("SELECT {0}.{1} AS StepId, {0}.{2} AS StepName, {3}.{4} AS ItemName ",
                DocTakeoff.Steps.DbTableName,
                LcTkUtility.StepTableIDColumnName,
                LcTkUtility.StepTableNameColumnName,
                DocTakeoff.Items.DbTableName,
                LcTkUtility.ItemTableNameColumnName));
            sb.Append(string.Format("From {0}, {1} ", DocTakeoff.Steps.DbTableName, DocTakeoff.Items.DbTableName));
            sb.Append(string.Format("WHERE {0}.{1} == {2}.{3}", DocTakeoff.Steps.DbTableName, LcTkUtility.StepTableItemIDColumnName, DocTakeoff.Items.DbTableName, LcTkUtility.ItemTableIDColumnName));

            var useItemName = DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.eConfigurationFileXml;
            using (var cmd = DocTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = sb.ToString();
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        long Id = (Int64)reader[0];
                        string name = null;

                        if (useItemName)
                        {
                            name = (string)reader[2];
                        }
                        else
                        {
                            // Column 2 is the item name and column 1 is the step name;
                            // CombineItemStepNames takes the item name first.
                            name = CombineItemStepNames((string)reader[2], (string)reader[1]);
                        }

                        m_GetNameForStepResourceFromStepId.ProvideDataForCache(Id, name);
                    }
                }
            }
        }

        private void FillNameForStepResource(DataRow row)
        {
            // Only StepResource rows are renamed. The StepId cell is parsed with long.Parse, so it
            // must hold a whole number, such as the '0' default.
            if (((LcTkTableEnum)row[TreeTableEnum.Type.ToString()]).Equals(LcTkTableEnum.StepResource))
            {
                long stepId = long.Parse(row[TreeTableEnum.StepId.ToString()].ToString());
                var name = m_GetNameForStepResourceFromStepId.Select(stepId);
                if (name != null)
                {
                    string nameString = (string)name;
                    // Writes only when the name differs, so an unchanged row is not marked
                    // modified.
                    if (!nameString.Equals(row[TreeTableEnum.Name.ToString()]))
                    {
                        row[TreeTableEnum.Name.ToString()] = nameString;
                    }
                }
            }
        }

        /// <summary>
        /// The id must be a boxed Int64. Returns null for step -1, an item id that cannot be
        /// parsed, a missing item name, a missing step name under UAC, or a configuration type
        /// other than UAC or XML.
        /// </summary>
        private static string GetNameForStepResourceFromStepId(object id)
        {
            string name = null;
            long stepId = (Int64)id;

            if (stepId == -1)
            {
                return name;
            }

            Int64 itemId = -1;
            if (!Int64.TryParse(DatabaseUtilities.SelectEntity(LcTkTableEnum.LcTkTableStep, stepId, DocTakeoff.Steps.ItemId.Name), out itemId))
            {
                return name;
            }

            string itemName = DatabaseUtilities.SelectEntity(LcTkTableEnum.eITEMS, itemId, LcTkUtility.ConfigTableNameColumnName);
            if (itemName == null)
            {
                return name;
            }

            if (DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.eConfigurationFileUac)
            {
                string stepName = DatabaseUtilities.SelectEntity(LcTkTableEnum.LcTkTableStep, stepId, LcTkUtility.ConfigTableNameColumnName);
                if (stepName == null)
                {
                    return name;
                }

                name = CombineItemStepNames(itemName, stepName);
            }
            else if (DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.eConfigurationFileXml)
            {
                name = itemName;
            }

            return name;
        }

        protected override void UpdateTableRow(long rowId, LcTkTableEnum tableName)
        {
            // Changes to items or steps rename step-resource rows instead of going through the
            // base row update. Every other table keeps the default behavior.
            if (tableName == LcTkTableEnum.eITEMS || tableName == LcTkTableEnum.LcTkTableStep)
            {
                UpdateStepResourceName(rowId, tableName);
            }
            else
            {
                base.UpdateTableRow(rowId, tableName);
            }
        }

        /// <summary>
        /// For an item change, it collects all steps of that item. For a step change, it collects
        /// just that step and looks up its parent item's name. Each step's step-resource rows in
        /// m_table then receive the new name.
        /// </summary>
        private void UpdateStepResourceName(long rowId, LcTkTableEnum tableName)
        {
            List<long> stepIds = new List<long>();
            string itemName = null;
            string stepName = null;

            if (tableName == LcTkTableEnum.eITEMS)
            {
                itemName = DatabaseUtilities.SelectEntity(LcTkTableEnum.eITEMS, rowId, LcTkUtility.ConfigTableNameColumnName);
                if (itemName == null)
                {
                    return;
                }

                stepIds.AddRange(GetChildIdsFromParentId(LcTkTableEnum.LcTkTableStep, LcTkTableEnum.eITEMS, rowId));
            }

            if (tableName == LcTkTableEnum.LcTkTableStep)
            {
                Int64 itemId = -1;
                if (!Int64.TryParse(DatabaseUtilities.SelectEntity(LcTkTableEnum.LcTkTableStep, rowId, DocTakeoff.Steps.ItemId.Name), out itemId))
                {
                    return;
                }

                itemName = DatabaseUtilities.SelectEntity(LcTkTableEnum.eITEMS, itemId, LcTkUtility.ConfigTableNameColumnName);
                if (itemName == null)
                {
                    return;
                }

                stepIds.Add(rowId);
            }

            DataRow row = null;
            string name = null;
            foreach (var stepId in stepIds)
            {
                if (DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.eConfigurationFileUac)
                {
                    stepName = DatabaseUtilities.SelectEntity(LcTkTableEnum.LcTkTableStep, stepId, LcTkUtility.ConfigTableNameColumnName);
                    if (stepName == null)
                    {
                        return;
                    }
                }

                var resourceIds = GetChildIdsFromParentId(LcTkTableEnum.StepResource, LcTkTableEnum.LcTkTableStep, stepId);
                foreach (var resourceId in resourceIds)
                {
                    row = GetRowFromTable(m_table, resourceId, LcTkTableEnum.StepResource);
                    if (row != null)
                    {
                        if (DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.eConfigurationFileUac)
                        {
                            name = CombineItemStepNames(itemName, stepName);
                        }
                        else if (DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.eConfigurationFileXml)
                        {
                            name = itemName;
                        }

                        if (name == row[TreeTableEnum.Name.ToString()].ToString())
                        {
                            return;
                        }
                        else
                        {
                            row[TreeTableEnum.Name.ToString()] = name;
                            // Commits the edit so the row is left in the Unchanged state and not
                            // pending as a modification.
                            row.AcceptChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For item "Wall", step "Paint" and a resource label L, this gives "Wall (L: Paint)".
        /// </summary>
        private static string CombineItemStepNames(string itemName, string stepName)
        {
            return string.Format("{0} ({1}: {2})", itemName, Lorravex.Application.Resources.TryGetString("TakeoffPlugin_Workbook_ResouceView_StepLabel"), stepName);
        }
    }
}
