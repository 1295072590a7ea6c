// Engine stand-in: the TimeLiner's host of its older data source plug-ins (COM classes registered by ProgId,
// InwTimeLinerImpl, each with a TimelinerComPluginRecord), as a TimelinerDataSourceProvider. On load it hands
// the plug-in the TimeLiner container (the main window's handle). A new data source opens a project through
// the plug-in (the plug-in's own dialogs ask which) and offers the project's fields, its GUID, start and end
// fields mapped to the synchronization id and the planned dates. An import reads the project's tasks into a
// tree by their outline levels: name, display id, GUID, planned dates and the values of the mapped fields;
// a rebuild (UpdateDataSource, then import) opens the project again.
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Pelvotor.Api.Interop.Timeliner;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    [Interface("TimelinerDataSourceProvider", "Pelvotor")]
    public class TimelinerComDataSourceProvider : TimelinerDataSourceProvider, InwTimeLinerContainer3
    {
        // The projects opened so far, by their resolved identifier: an import reads the one its data source opened.
        private readonly Dictionary<string, InwTimeLinerProject> m_projects = new Dictionary<string, InwTimeLinerProject>();

        private InwTimeLinerImpl Impl
        {
            get { return ((TimelinerComPluginRecord)PluginRecord).Impl; }
        }

        protected override void OnLoaded()
        {
            Impl.InitPlugin(this);
        }

        public void GetMainWindow(out int handle)
        {
            handle = Application.Gui != null && Application.Gui.MainWindow != null ? unchecked((int)Application.Gui.MainWindow.Handle.ToInt64()) : 0;
        }

        public override bool IsAvailable
        {
            get { return Impl.IsValid(); }
        }

        public override TimelinerDataSource CreateDataSource(string displayName)
        {
            var dataSource = new TimelinerDataSource(displayName);
            dataSource.DataSourceProviderId = Id;
            dataSource.DataSourceProviderName = DisplayName;
            return Open(dataSource, "") != null ? dataSource : null;
        }

        /// <summary>A data source whose project is not open yet opens it again (its identifier fills the plug-in's dialogs).</summary>
        public override void UpdateDataSource(TimelinerDataSource dataSource)
        {
            if (!m_projects.ContainsKey(dataSource.ProjectIdentifier ?? ""))
                Open(dataSource, dataSource.ProjectIdentifier);
        }

        public override TimelinerValidateSettingsResult ValidateSettings(TimelinerDataSource dataSource)
        {
            return new TimelinerValidateSettingsResult(true);
        }

        protected override TimelinerImportTasksResult ImportTasksCore(TimelinerDataSource dataSource)
        {
            InwTimeLinerProject project;
            if (!m_projects.TryGetValue(dataSource.ProjectIdentifier ?? "", out project))
                project = Open(dataSource, dataSource.ProjectIdentifier);
            if (project == null)
                throw new TimelinerDataSourceProviderException(TimelinerDataSourceProviderExceptionStatus.ErrorUserCancelled);

            if (!dataSource.TaskSynchronizationIdField.IsUndefined)
                project.GUIDFieldID = dataSource.TaskSynchronizationIdField.Id;
            project.StartFieldID = dataSource.TaskPlannedStartField.IsUndefined ? "" : dataSource.TaskPlannedStartField.Id;
            project.EndFieldID = dataSource.TaskPlannedEndField.IsUndefined ? "" : dataSource.TaskPlannedEndField.Id;

            int count;
            try
            {
                count = project.TaskCount;
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                throw new TimelinerDataSourceProviderException(TimelinerDataSourceProviderExceptionStatus.Error, e.Message);
            }

            var root = new TimelinerTask();
            root.SynchronizationId = TimelinerTask.DataSourceRootTaskIdentifier;
            // Each task goes under the last task of a lower outline level before it.
            var parents = new Stack<KeyValuePair<int, TimelinerTask>>();
            parents.Push(new KeyValuePair<int, TimelinerTask>(0, root));
            for (int i = 1; i <= count; i++)
            {
                InwTimeLinerTask source = project.Task(i);
                var task = new TimelinerTask();
                task.DisplayName = source.TaskName;
                task.DisplayId = source.TaskDisplayID;
                task.SynchronizationId = source.TaskGUID;
                task.PlannedStartDate = source.Start as DateTime?;
                task.PlannedEndDate = source.End as DateTime?;
                task.ActualStartDate = DateValue(source, dataSource.TaskActualStartField);
                task.ActualEndDate = DateValue(source, dataSource.TaskActualEndField);
                task.MaterialCost = CostValue(source, dataSource.TaskMaterialCostField);
                task.LaborCost = CostValue(source, dataSource.TaskLaborCostField);
                task.EquipmentCost = CostValue(source, dataSource.TaskEquipmentCostField);
                task.SubcontractorCost = CostValue(source, dataSource.TaskSubcontractorCostField);
                for (int user = 0; user < 10; user++)
                {
                    TimelinerDataSourceField field = dataSource.GetUserFieldByIndex(user);
                    if (!field.IsUndefined)
                        task.SetUserFieldByIndex(user, source.FieldValue(field.Id));
                }

                int level = Math.Max(1, source.OutlineLevel);
                while (parents.Peek().Key >= level)
                    parents.Pop();
                parents.Peek().Value.Children.Add(task);
                parents.Push(new KeyValuePair<int, TimelinerTask>(level, task));
            }
            // The next import (a rebuild) opens the project again, so it reads what the source holds then.
            m_projects.Remove(dataSource.ProjectIdentifier ?? "");
            return new TimelinerImportTasksResult { RootTask = root };
        }

        protected override void DisposeManagedResources()
        {
            m_projects.Clear();
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        /// <summary>Opens the project through the plug-in; on success the data source takes its identifier and fields.</summary>
        private InwTimeLinerProject Open(TimelinerDataSource dataSource, string identifier)
        {
            string resolved = identifier ?? "";
            InwTimeLinerProject project = Impl.OpenProject(identifier ?? "", ref resolved);
            if (project == null)
                return null;
            m_projects[resolved] = project;
            dataSource.ProjectIdentifier = resolved;
            dataSource.AvailableFields.Clear();
            for (int i = 1; i <= project.FieldCount; i++)
            {
                var field = new TimelinerDataSourceField(project.fieldid(i), project.FieldName(i));
                dataSource.AvailableFields.Add(field);
                if (field.Id == project.GUIDFieldID && dataSource.TaskSynchronizationIdField.IsUndefined)
                    dataSource.TaskSynchronizationIdField = field;
                if (field.Id == project.StartFieldID && dataSource.TaskPlannedStartField.IsUndefined)
                    dataSource.TaskPlannedStartField = field;
                if (field.Id == project.EndFieldID && dataSource.TaskPlannedEndField.IsUndefined)
                    dataSource.TaskPlannedEndField = field;
            }
            return project;
        }

        private static DateTime? DateValue(InwTimeLinerTask task, TimelinerDataSourceField field)
        {
            DateTime value;
            return !field.IsUndefined && DateTime.TryParse(task.FieldValue(field.Id), out value) ? value : (DateTime?)null;
        }

        private static double? CostValue(InwTimeLinerTask task, TimelinerDataSourceField field)
        {
            double value;
            return !field.IsUndefined && double.TryParse(task.FieldValue(field.Id), NumberStyles.Any, CultureInfo.CurrentCulture, out value) ? value : (double?)null;
        }
    }
}
