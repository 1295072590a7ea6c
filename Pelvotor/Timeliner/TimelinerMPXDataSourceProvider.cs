using System;
using System.IO;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui;

namespace Autodesk.Pelvotor.Timeliner
{
    /// <summary>
    /// A Timeliner Data Source Provider to import MPX files
    /// </summary>
    [PluginAttribute("TimelinerDataSource_MPX_NET", "Pelvotor",
      DisplayName = "Microsoft Project MPX (non-localized)")]
    [Autodesk.Pelvotor.Internal.ApiImplementation.PluginLicenseAttribute(
        "<plugin-license-key>")]
    [InterfaceAttribute("TimelinerDataSourceProvider", "Pelvotor",
      DisplayName = "Microsoft Project MPX (non-localized)")]
    [StringsAttribute("Timeliner.MPX.name")]
    public class TimelinerMPXDataSourceProvider : TimelinerDataSourceProvider
    {
        #region TimelinerDataSourceProvider Overrides

        /// <summary>
        /// Create a new Timeliner Data Source
        /// </summary>
        /// <param name="displayName">The display name of the data source to be created</param>
        /// <returns>A new Timeliner Data Source</returns>
        public override TimelinerDataSource CreateDataSource(string displayName)
        {
            // A null return from this method means the user cancelled the file dialog or the
            // chosen file could not be read as MPX.
            TimelinerDataSource ds = new TimelinerDataSource(displayName);

            // Set ID on every Timeliner DataSource
            ds.ProjectIdentifier = "";
            ds.DataSourceProviderId = Id;
            ds.DataSourceProviderName = GetStringSafe("DisplayName");

            // ProjectIdentifier starts out empty, so the dialog opens without a preselected folder
            // or file.
            if (BrowseForFile(ds))
            {
                // schemaOnly stops reading at the first task record; only the field definitions
                // are needed to offer mappings here.
                MPXReader reader = OpenMpx(ds.ProjectIdentifier, true);
                if (reader != null)
                {
                    UpdateAvailableFields(ds, reader.FieldNames);
                    return ds;
                }
            }
            return null;
        }

        /// <summary>
        /// Update an existing Timeliner Data Source
        /// </summary>
        /// <param name="dataSource">The Data Source to update</param>
        public override void UpdateDataSource(TimelinerDataSource dataSource)
        {
            // Nothing happens while the file still exists, so the stored field mappings are kept;
            // the dialog and field refresh run only when the file has moved or been deleted.
            if (!File.Exists(dataSource.ProjectIdentifier))
            {
                if (BrowseForFile(dataSource))
                {
                    // Get mappings immediately, to allow updates
                    // to the User Fields in the UI thread
                    MPXReader reader = OpenMpx(dataSource.ProjectIdentifier, true);
                    if (reader != null)
                    {
                        UpdateAvailableFields(dataSource, reader.FieldNames);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Import the Timeliner tasks from a Data Source into an array of
        /// Timeliner Task objects.
        /// 
        /// This function can be called from a background thread and so should
        /// not perform any user interactions.  If the Data Source needs to be
        /// checked for an update or the user to choose new settings then use
        /// the UpdateDataSource function.  The UpdateDataSource function is
        /// always called from the main UI thread.
        /// </summary>
        /// <param name="dataSource">The Data Source request the Tasks from</param>
        /// <returns>A tree structure of tasks to import</returns>
        protected override TimelinerImportTasksResult ImportTasksCore(TimelinerDataSource dataSource)
        {
            // This may run on a background thread, so a stored path that no longer exists is an
            // error here; UpdateDataSource, on the UI thread, asks for the file.
            if (!File.Exists(dataSource.ProjectIdentifier))
            {
                throw new TimelinerDataSourceProviderException(
                  TimelinerDataSourceProviderExceptionStatus.Error, "");
            }

            // A full read is needed here, because task records are collected only when schemaOnly
            // is false.
            MPXReader reader = OpenMpx(dataSource.ProjectIdentifier, false);
            if (reader != null)
            {
                // The available fields are refreshed before import so that the mapping list
                // matches the file as it is read now.
                UpdateAvailableFields(dataSource, reader.FieldNames);
                return ImportTasksFromReader(dataSource, reader);
            }
            throw new TimelinerDataSourceProviderException(
              TimelinerDataSourceProviderExceptionStatus.Error, "");
        }

        /// <summary>
        /// DisposeManagedResources
        /// </summary>
        protected override void DisposeManagedResources()
        {
        }

        /// <summary>
        /// DisposeUnmanagedResources
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
        }

        /// <summary>
        /// IsAvailable
        /// </summary>
        public override bool IsAvailable
        {
            get
            {
                // Returning true if the data source provider is 
                // always available, otherwise return false.
                // This provider is always available.
                return true;
            }
        }

        /// <summary>
        /// Validate the settings of the data source and check that the data source is valid.
        /// Return false if the settings are not valid, some information may come from the UI
        /// so it needs to be validated again when the data is loaded.
        /// </summary>
        /// <param name="dataSource">The data source to validate</param>
        /// <returns>A validation result for this data source</returns>
        public override TimelinerValidateSettingsResult ValidateSettings(TimelinerDataSource dataSource)
        {
            return new TimelinerValidateSettingsResult(true);
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Returns true only when the user confirms a file. The chosen path is then written to
        /// ProjectIdentifier, and nothing is written on cancel.
        /// </summary>
        private bool BrowseForFile(TimelinerDataSource dataSource)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();

            dialog.Title = Application.Resources.GetStringSafe("MPX_OPEN_FILE_DIALOG_TITLE");
            dialog.CheckFileExists = true;
            dialog.Multiselect = false;

            if (!String.IsNullOrEmpty(dataSource.ProjectIdentifier))
            {
                // A malformed stored path must not block the dialog, so these exceptions are
                // swallowed and the dialog opens with its defaults.
                try
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(dataSource.ProjectIdentifier);
                    dialog.FileName = Path.GetFileName(dataSource.ProjectIdentifier);
                }
                catch (ArgumentException)
                {
                }
                catch (PathTooLongException)
                {
                }
            }

            dialog.Filter = GetStringSafe("MPX_OPEN_FILE_FILTER");
            if (dialog.ShowDialog() == true)
            {
                dataSource.ProjectIdentifier = dialog.FileName;
                return true;
            }
            return false;
        }

        private MPXReader OpenMpx(string fileName, bool schemaOnly)
        {
            MPXReader reader = new MPXReader(fileName, schemaOnly);
            // Files with no text definitions record (60) get display names built from the numeric
            // field IDs, so every column still has a name for mapping.
            if (!reader.HasFieldNames)
            {
                reader.SetFieldNamesFromPlugin(this);
            }

            // Every status except OK shows a message box, apart from unknown values, and returns
            // null, so callers only need a null check.
            switch (reader.Status)
            {
                case MPXReaderStatus.FileNotFound:
                    NWMessageBox.Show(GetStringSafe("MPX_FILE_NOT_FOUND_ERROR"));
                    reader = null;
                    break;
                case MPXReaderStatus.OpenError:
                case MPXReaderStatus.ReadError:
                    NWMessageBox.Show(GetStringSafe("MPX_FILE_OPEN_ERROR"));
                    reader = null;
                    break;
                case MPXReaderStatus.NotMpxError:
                    NWMessageBox.Show(GetStringSafe("MPX_FILE_NOT_MPX_ERROR"));
                    reader = null;
                    break;
                case MPXReaderStatus.OK:
                    break;
                default:
                    reader = null;
                    break;
            }
            return reader;
        }

        /// <summary>
        /// Every task read from the file becomes a direct child of one root task. The file's
        /// hierarchy is not rebuilt.
        /// </summary>
        private TimelinerImportTasksResult ImportTasksFromReader(TimelinerDataSource dataSource, MPXReader reader)
        {
            TimelinerImportTasksResult importResult = new TimelinerImportTasksResult();
            importResult.TaskTypeWasSet = false;
            /* Create a default root summary task.
            This will be the parent of all tasks imported from the MPX file. */
            TimelinerTask rootTask = new TimelinerTask();
            // The reserved root identifier lets this root line up with the data source root on
            // later re-imports.
            rootTask.SynchronizationId = TimelinerTask.DataSourceRootTaskIdentifier;
            // A date with no time part uses these defaults, so a start falls at 00:00 and a finish
            // at 23:59 of the same day.
            DateTime defaultStartTime = new DateTime(1, 1, 1, 0, 0, 0);
            DateTime defaultEndTime = new DateTime(1, 1, 1, 23, 59, 0);

            int name_field = -1;
            int id_field = -1;
            int taskid_field = -1;
            int type_field = -1;
            int start_field = -1;
            int finish_field = -1;
            int actual_start_field = -1;
            int actual_finish_field = -1;
            int material_cost_field = -1;
            int labor_cost_field = -1;
            int equipment_cost_field = -1;
            int sub_cost_field = -1;
            int[] user_field_index = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
            int milestone_field = -1;

            // A file lacking either column leaves -1 here, and the task keeps no name or ID.
            name_field = reader.IndexOf(MPXFieldId.Name);
            id_field = reader.IndexOf(MPXFieldId.Id);
            if (reader.HasMilestone)
            {
                milestone_field = reader.IndexOf(MPXFieldId.Milestone);
            }

            // An unmapped sync ID falls back to the file's UniqueId column. It stays -1 only when
            // that column is absent too.
            if (!dataSource.TaskSynchronizationIdField.IsUndefined)
            {
                taskid_field = reader.IndexOf(dataSource.TaskSynchronizationIdField.Id);
            }
            else
            {
                taskid_field = reader.IndexOf(MPXFieldId.UniqueId);
            }

            if (!dataSource.TaskTypeField.IsUndefined)
            {
                type_field = reader.IndexOf(dataSource.TaskTypeField.Id);
                // This tells the caller the task type came from the file, even when the mapped
                // column is not found and type_field stays -1.
                importResult.TaskTypeWasSet = true;
            }

            if (!dataSource.TaskPlannedStartField.IsUndefined)
            {
                start_field = reader.IndexOf(dataSource.TaskPlannedStartField.Id);
            }
            else
            {
                // With no explicit mapping, the first present column in this order is used:
                // planned, then actual, early and late.
                MPXFieldId[] start_fields = new MPXFieldId[] {
        MPXFieldId.Start, MPXFieldId.ActualStart, MPXFieldId.EarlyStart, MPXFieldId.LateStart };
                foreach (MPXFieldId field in start_fields)
                {
                    if (reader.IsFieldPresent(field))
                    {
                        start_field = reader.IndexOf(field);
                        break;
                    }
                }
            }

            if (!dataSource.TaskPlannedEndField.IsUndefined)
            {
                finish_field = reader.IndexOf(dataSource.TaskPlannedEndField.Id);
            }
            else
            {
                MPXFieldId[] finish_fields = new MPXFieldId[] {
        MPXFieldId.Finish, MPXFieldId.ActualFinish, MPXFieldId.EarlyFinish, MPXFieldId.LateFinish };
                foreach (MPXFieldId field in finish_fields)
                {
                    if (reader.IsFieldPresent(field))
                    {
                        finish_field = reader.IndexOf(field);
                        break;
                    }
                }
            }

            if (!dataSource.TaskActualStartField.IsUndefined)
            {
                actual_start_field = reader.IndexOf(dataSource.TaskActualStartField.Id);
            }

            if (!dataSource.TaskActualEndField.IsUndefined)
            {
                actual_finish_field = reader.IndexOf(dataSource.TaskActualEndField.Id);
            }

            if (!dataSource.TaskMaterialCostField.IsUndefined)
            {
                material_cost_field = reader.IndexOf(dataSource.TaskMaterialCostField.Id);
            }

            if (!dataSource.TaskLaborCostField.IsUndefined)
            {
                labor_cost_field = reader.IndexOf(dataSource.TaskLaborCostField.Id);
            }

            if (!dataSource.TaskEquipmentCostField.IsUndefined)
            {
                equipment_cost_field = reader.IndexOf(dataSource.TaskEquipmentCostField.Id);
            }

            if (!dataSource.TaskSubcontractorCostField.IsUndefined)
            {
                sub_cost_field = reader.IndexOf(dataSource.TaskSubcontractorCostField.Id);
            }

            // The ten user field slots are matched to columns by index. Unmapped slots stay at -1
            // and are skipped for every task.
            for (int i = 0; i < 10; i++)
            {
                TimelinerDataSourceField field = dataSource.GetUserFieldByIndex(i);
                if (!field.IsUndefined)
                {
                    user_field_index[i] = reader.IndexOf(field.Id);
                }
            }

            // EndProgress below runs even if a read throws. Cancelling only ends the loop, so
            // the tasks read so far are still returned.
            var progress = Application.BeginProgress();
            var count = 0;
            try
            {
                if (reader.MoveFirst())
                {
                    while (!reader.EOF)
                    {
                        TimelinerTask task = new TimelinerTask();
                        if (name_field >= 0)
                        {
                            task.DisplayName = reader.GetString(name_field);
                        }
                        if (id_field >= 0)
                        {
                            task.DisplayId = reader.GetString(id_field);
                        }
                        if (taskid_field >= 0)
                        {
                            task.SynchronizationId = reader.GetString(taskid_field);
                        }
                        if (type_field >= 0)
                        {
                            task.SimulationTaskTypeName = reader.GetString(type_field);
                        }
                        if (start_field >= 0)
                        {
                            task.PlannedStartDate = reader.GetDateTime(start_field, defaultStartTime);
                        }
                        // A milestone marked "yes" (the case is ignored) gets no end date, so it has
                        // only a start. A missing milestone column means every task is treated as a
                        // normal one.
                        if ((!reader.HasMilestone) || ((reader.HasMilestone) && (reader.GetString(milestone_field).ToLower() != "yes")))
                        {
                            if (finish_field >= 0)
                            {
                                task.PlannedEndDate = reader.GetDateTime(finish_field, defaultEndTime);
                            }
                        }
                        if (actual_start_field >= 0)
                        {
                            task.ActualStartDate = reader.GetDateTime(actual_start_field, defaultStartTime);
                        }
                        if ((!reader.HasMilestone) || ((reader.HasMilestone) && (reader.GetString(milestone_field).ToLower() != "yes")))
                        {
                            if (actual_finish_field >= 0)
                            {
                                task.ActualEndDate = reader.GetDateTime(actual_finish_field, defaultEndTime);
                            }
                        }
                        if (material_cost_field >= 0)
                        {
                            task.MaterialCost = reader.GetDouble(material_cost_field);
                        }
                        if (labor_cost_field >= 0)
                        {
                            task.LaborCost = reader.GetDouble(labor_cost_field);
                        }
                        if (equipment_cost_field >= 0)
                        {
                            task.EquipmentCost = reader.GetDouble(equipment_cost_field);
                        }
                        if (sub_cost_field >= 0)
                        {
                            task.SubcontractorCost = reader.GetDouble(sub_cost_field);
                        }
                        for (int i = 0; i < 10; i++)
                        {
                            if (user_field_index[i] >= 0)
                            {
                                task.SetUserFieldByIndex(i, reader.GetString(user_field_index[i]));
                            }
                        }
                        // Notes are attached through the interop manager, because the task object has
                        // no comments property set here.
                        if (!String.IsNullOrEmpty(reader.GetComments()))
                        {
                            Autodesk.Pelvotor.Api.Interop.LcTlTimelinerManager
                              .AddCommentToTimelinerTask(task, reader.GetComments());
                        }
                        rootTask.Children.Add(task);

                        // This gives a fraction from 0 to 1. For example, the 25th of 100 tasks
                        // reports 0.25.
                        progress.Update(++count / (double)reader.TaskCount);
                        if (progress.IsCanceled)
                        {
                            break;
                        }

                        reader.MoveNext();
                    }
                }

                importResult.RootTask = rootTask;
            }
            finally
            {
                Application.EndProgress();
            }

            return importResult;
        }

        /// <summary>
        /// The list is rebuilt from the file, and each name is used as both the field name and its
        /// ID. This is why IndexOf(field.Id) finds columns by name.
        /// </summary>
        private void UpdateAvailableFields(TimelinerDataSource dataSource, string[] fieldNames)
        {
            dataSource.AvailableFields.Clear();
            foreach (string name in fieldNames)
            {
                dataSource.AvailableFields.Add(new TimelinerDataSourceField(name, name));
            }
        }

        #endregion
    }
}
