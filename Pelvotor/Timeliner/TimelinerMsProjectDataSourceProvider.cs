/*
 * Builds a tree of timeliner tasks from a Microsoft Project plan by driving Microsoft Project over
 * COM. CreateDataSource first starts and quits a short-lived instance to check that the
 * application exists and its version, then lets the user pick a plan file.
 * CreateTimelinerDataSource and UpdateDataSource fill the data source's field list from
 * SupportedMsProjectField. ImportTasksCore opens the file in a new instance and walks the outline
 * recursively through AddTimelinerTaskFromMsProjectTask, which reads each mapped field by property
 * name through reflection. The m_tasks_added counter is shared across these calls and drives the
 * progress fraction.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Timeliner
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows;

    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Api.Plugins;
    using Autodesk.Pelvotor.Api.Timeliner;
    using Autodesk.Pelvotor.Gui;
    using Autodesk.Pelvotor.Gui.Interface;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    using Microsoft.Office.Interop.MSProject;
    using Microsoft.Win32;

    using Application = Autodesk.Pelvotor.Api.Application;
    using MessageBox = System.Windows.MessageBox;
    using Task = Microsoft.Office.Interop.MSProject.Task;

    [Plugin("TimelinerDataSource_MSProject_NET", "Pelvotor", DisplayName = "Microsoft Project (non-localized)")]
    [AddInPlugin(AddInLocation.AddIn)]
    [Strings("Timeliner.MsProject.name")]
    [PluginLicense("<PLUGIN_LICENSE_KEY>")]
    [Interface("TimelinerDataSourceProvider", "Pelvotor", DisplayName = "Microsoft Project (non-localized)")]
    public sealed class TimelinerMsProjectDataSourceProvider : TimelinerDataSourceProvider
    {
        /// <summary>
        /// Each member name must match a public property name on the interop Task type, because
        /// StringValueOfTaskField reads the property whose name is the member's ToString().
        /// BuildAvailableFields also uses each name as the field Id and to build its resource key.
        /// The values must run without gaps from 0, because BuildAvailableFields casts its loop
        /// index straight to this enum.
        /// </summary>
        public enum SupportedMsProjectField
        {
            UniqueID = 0,
            ID = 1,
            Start = 2,
            ActualStart = 3,
            EarlyStart = 4,
            LateStart = 5,
            Start1 = 6,
            Start2 = 7,
            Start3 = 8,
            Start4 = 9,
            Start5 = 10,
            Start6 = 11,
            Start7 = 12,
            Start8 = 13,
            Start9 = 14,
            Start10 = 15,
            BaselineStart = 16,
            Baseline1Start = 17,
            Baseline2Start = 18,
            Baseline3Start = 19,
            Baseline4Start = 20,
            Baseline5Start = 21,
            Finish = 22,
            ActualFinish = 23,
            EarlyFinish = 24,
            LateFinish = 25,
            Finish1 = 26,
            Finish2 = 27,
            Finish3 = 28,
            Finish4 = 29,
            Finish5 = 30,
            Finish6 = 31,
            Finish7 = 32,
            Finish8 = 33,
            Finish9 = 34,
            Finish10 = 35,
            BaselineFinish = 36,
            Baseline1Finish = 37,
            Baseline2Finish = 38,
            Baseline3Finish = 39,
            Baseline4Finish = 40,
            Baseline5Finish = 41,
            ActualCost = 42,
            BaselineCost = 43,
            Baseline1Cost = 44,
            Baseline2Cost = 45,
            Baseline3Cost = 46,
            Baseline4Cost = 47,
            Baseline5Cost = 48,
            Baseline6Cost = 49,
            Baseline7Cost = 50,
            Baseline8Cost = 51,
            Baseline9Cost = 52,
            Baseline10Cost = 53,
            Cost = 54,
            Cost1 = 55,
            Cost2 = 56,
            Cost3 = 57,
            Cost4 = 58,
            Cost5 = 59,
            Cost6 = 60,
            Cost7 = 61,
            Cost8 = 62,
            Cost9 = 63,
            Cost10 = 64,
            FixedCost = 65,
            RemainingCost = 66,
            Text1 = 67,
            Text2 = 68,
            Text3 = 69,
            Text4 = 70,
            Text5 = 71,
            Text6 = 72,
            Text7 = 73,
            Text8 = 74,
            Text9 = 75,
            Text10 = 76,
            Text11 = 77,
            Text12 = 78,
            /// <summary>
            /// This is a count, not a field. It must stay last and equal the number of real members
            /// (79 here), so a new field is inserted before it and the later values are renumbered.
            /// </summary>
            NumSupportedFields = 79,
        };

        /// <summary>
        /// Set in the constructor and cleared when CreateDataSource cannot create or query
        /// Microsoft Project. No member of this class sets it back to true, so once IsAvailable
        /// reports false it stays false for this instance.
        /// </summary>
        private bool m_is_available;

        /// <summary>
        /// Reset at the start of CreateDataSource and of ImportTasksCore.
        /// AddTimelinerTaskFromMsProjectTask increments it once for each task it attaches to the
        /// tree, and the progress fraction is derived from it.
        /// </summary>
        private int m_tasks_added;

        /// <summary>
        /// An empty argument list, passed to InvokeMember so a property get receives no index
        /// arguments.
        /// </summary>
        private readonly object[] NO_PARAMETERS = new object[0];

        public TimelinerMsProjectDataSourceProvider()
        {
            m_is_available = true;
        }

        protected override void DisposeManagedResources()
        {
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        public override TimelinerDataSource CreateDataSource(String displayName)
        {
            try
            {
                m_tasks_added = 0;

                // This instance is only a probe for availability and version. It is quit before
                // the file dialog appears, and ImportTasksCore later starts its own instance.
                Microsoft.Office.Interop.MSProject.Application msProject;
                {
                    // The Microsoft Project application class (no COM registry here: the interop's own class)
                    Type type = typeof(Microsoft.Office.Interop.MSProject.Application);

                    // Try to create MSProject interface
                    msProject = (Microsoft.Office.Interop.MSProject.Application) Activator.CreateInstance(type);

                    // Isn't Microsoft Project interface available ?
                    if (msProject == null)
                    {
                        // Same outcome as the two catch blocks below: the provider is marked
                        // unavailable and reports ErrorNotSupported.
                        m_is_available = false;

                        throw new TimelinerDataSourceProviderException(
                            TimelinerDataSourceProviderExceptionStatus.ErrorNotSupported,
                            "Office error"
                        );
                    }

                    // Yes, we have Microsoft Project, but which version ?
                    string version = msProject.Version;
                    // The instance is quit before the version is compared, so it does not linger
                    // if the parse throws or the user declines.
                    msProject.Quit(PjSaveType.pjDoNotSave);
                    // Parsed with the invariant culture. For example, "11.0" gives 11.0 and
                    // triggers the prompt, while "14.0" skips it. Text that is not a number throws
                    // FormatException, which is handled below as not supported.
                    if (Double.Parse(version, CultureInfo.InvariantCulture) <= 11.0)
                    {
                        NWDialogResult result = NWMessageBox.Show(
                            GetStringSafe("MSP_DS_OFFICE_VERSION_MESSAGE"),
                            DialogButtons.YesNo
                        );

                        if (result == NWDialogResult.No)
                        {
                            // Declining creates no data source, and no file dialog is shown.
                            return null;
                        }
                    }
                }
            }
            catch (COMException)
            {
                // Reached when the COM server cannot be created or queried. The provider is marked
                // unavailable, so IsAvailable turns false from here on.
                m_is_available = false;

                throw new TimelinerDataSourceProviderException(
                    TimelinerDataSourceProviderExceptionStatus.ErrorNotSupported,
                    "Office error"
                );
            }
            catch (FormatException)
            {
                m_is_available = false;

                throw new TimelinerDataSourceProviderException(
                    TimelinerDataSourceProviderExceptionStatus.ErrorNotSupported,
                    "Office error"
                );
            }

            // CheckFileExists means the returned path named an existing file at the time it was
            // picked, and Multiselect false guarantees a single FileName.
            OpenFileDialog fileOpenDialog = new OpenFileDialog();

            fileOpenDialog.Title = Application.Resources.GetStringSafe("MSP_DS_OPEN_FILE_DIALOG_TITLE");
            fileOpenDialog.CheckFileExists = true;
            fileOpenDialog.Multiselect = false;
            fileOpenDialog.Filter = GetStringSafe("MSP_DS_OPEN_FILE_FILTER");

            // ShowDialog returns bool?, so comparing with true treats both false and null as a
            // cancel, which leads to the null return below.
            if (fileOpenDialog.ShowDialog() == true)
            {
                return CreateTimelinerDataSource(displayName, fileOpenDialog.FileName);
            }

            return null;
        }

        public override void UpdateDataSource(TimelinerDataSource dataSource)
        {
            OpenFileDialog fileOpenDialog = new OpenFileDialog();

            fileOpenDialog.Title = Application.Resources.GetStringSafe("MSP_DS_OPEN_FILE_DIALOG_TITLE");
            fileOpenDialog.CheckFileExists = true;
            fileOpenDialog.Multiselect = false;
            fileOpenDialog.Filter = GetStringSafe("MSP_DS_OPEN_FILE_FILTER");

            // The dialog appears only when a path is stored but the file has gone missing. An
            // empty path skips the prompt, and cancelling keeps the old path unchanged.
            if (!String.IsNullOrEmpty(dataSource.ProjectIdentifier))
            {
                if (!File.Exists(dataSource.ProjectIdentifier))
                {
                    if (fileOpenDialog.ShowDialog() == true)
                    {
                        dataSource.ProjectIdentifier = fileOpenDialog.FileName;
                    }
                }
            }

            // BuildAvailableFields appends without clearing, so the list is filled only when it is
            // empty, which avoids duplicate entries.
            if (dataSource.AvailableFields.Count == 0)
            {
                BuildAvailableFields(dataSource);
            }
        }

        public TimelinerDataSource CreateTimelinerDataSource(string guiDisplayName, string fileName)
        {
            TimelinerDataSource newDataSource = new TimelinerDataSource(guiDisplayName);

            newDataSource.ProjectIdentifier = fileName;
            // The file path, this provider's Id and its localized display name are stored on the
            // data source together before the field list is built.
            newDataSource.DataSourceProviderId = Id;
            newDataSource.DataSourceProviderName = GetStringSafe("DisplayName");

            BuildAvailableFields(newDataSource);

            return newDataSource;
        }

        private void BuildAvailableFields(TimelinerDataSource dataSource)
        {
            StringBuilder builder = new StringBuilder();

            // Example: ii = 2 casts to Start, which gives the field Id "Start" and the resource
            // key "MSP_DS_FIELD_Start". StringValueOfTaskField later parses the Id back to the
            // enum member.
            for (uint ii = 0; ii < (int) SupportedMsProjectField.NumSupportedFields; ii++)
            {
                // Note: the index of the loop (ii) must correspond to the
                // SupportedMsProjectField enum value.
                SupportedMsProjectField fieldIndex = (SupportedMsProjectField) ii;

                // One builder is reused for every field, so it must be cleared before each key is
                // built.
                builder.Clear();
                builder.Append("MSP_DS_FIELD_");
                builder.Append(fieldIndex.ToString());

                dataSource.AvailableFields.Add(
                    new TimelinerDataSourceField(
                        fieldIndex.ToString(),
                        GetStringSafe(builder.ToString())
                    )
                );
            }
        }

 
        /// <summary>
        /// Opens the plan read-only in a fresh COM instance, copies the summary task's outline
        /// children under a new root, then closes every file without saving and quits the instance.
        /// </summary>
        protected override TimelinerImportTasksResult ImportTasksCore(TimelinerDataSource dataSource)
        {
            TimelinerImportTasksResult result = new TimelinerImportTasksResult();

            result.TaskTypeWasSet = false;

            // Create root task
            TimelinerTask rootTask = new TimelinerTask();
            // The root carries the data source's root identifier. The plan's top-level tasks are
            // attached beneath it, not beneath a copy of the project summary task.
            rootTask.SynchronizationId = TimelinerTask.DataSourceRootTaskIdentifier;

            bool fileWasOpened = false;

            Microsoft.Office.Interop.MSProject.Application msProject = null;

            // The Microsoft Project application class (no COM registry here: the interop's own class)
            try
            {
                Type type = typeof(Microsoft.Office.Interop.MSProject.Application);

                // Try to create MSProject interface
                msProject = (Microsoft.Office.Interop.MSProject.Application) Activator.CreateInstance(type);

                // Turning alerts off keeps Microsoft Project from showing its own dialogs during
                // the open. pjDoNotOpenPool opens the plan without opening a resource pool.
                msProject.DisplayAlerts = false;

                // Try to open the file
                fileWasOpened = msProject.FileOpen(
                    dataSource.ProjectIdentifier,
                    true,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    PjPoolOpen.pjDoNotOpenPool,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value
                );
            }
            catch (COMException)
            {
                // msProject is still null when CreateInstance itself threw, so there is no
                // instance to quit. Opening failures report ErrorExceptionThrown, whereas a false
                // result or a missing project below reports Error.
                if (msProject != null)
                {
                    msProject.Quit(PjSaveType.pjDoNotSave);
                }

                throw new TimelinerDataSourceProviderException(
                    TimelinerDataSourceProviderExceptionStatus.ErrorExceptionThrown,
                    GetStringSafe("MSP_DS_LOADING_EXCEPTION_MESSAGE")
                );
            }
            
            // Both the FileOpen result and ActiveProject are checked. If either fails, the
            // instance is quit before the exception is raised.
            Project project = msProject.ActiveProject;

            if (!fileWasOpened || (project == null))
            {
                msProject.Quit(PjSaveType.pjDoNotSave);
                throw new TimelinerDataSourceProviderException(
                    TimelinerDataSourceProviderExceptionStatus.Error,
                    GetStringSafe("MSP_DS_LOADING_EXCEPTION_MESSAGE")
                );
            }

            // Only the outline children of the summary task are imported. The summary task itself
            // never becomes a TimelinerTask.
            Task projectRoot = project.ProjectSummaryTask;

            if (projectRoot == null)
            {
                msProject.Quit(PjSaveType.pjDoNotSave);
                throw new TimelinerDataSourceProviderException(
                    TimelinerDataSourceProviderExceptionStatus.Error,
                    GetStringSafe("MSP_DS_LOADING_EXCEPTION_MESSAGE")
                );
            }

            // The progress fraction divides this counter by the project's task count, so it must
            // start from zero for each import.
            m_tasks_added = 0;

            bool userCanceled = false;

            bool errorOccurred = false;

            // Once the try block is entered, the finally block pairs this call with EndProgress on
            // every exit path.
            Progress progress = Application.BeginProgress();

            try
            {
                // Cancellation is checked before each top-level task here, and between siblings
                // inside the recursion.
                foreach (Task task in projectRoot.OutlineChildren)
                {
                    if (progress.IsCanceled)
                    {
                        break;
                    }

                    AddTimelinerTaskFromMsProjectTask(
                        dataSource,
                        project,
                        task,
                        rootTask,
                        progress
                    );
                }
            }
            catch (COMException exception)
            {
                // COM failures during the walk are logged and recorded instead of rethrown, so the
                // finally block still closes and quits Microsoft Project before an Error is
                // raised.
                PelvoTor.clr.LcUError.LogWideString(
                    String.Format(
                        "Exception importing tasks from MS Project: {0}\n",
                        exception.Message
                    )
                );

                errorOccurred = true;
            }
            finally
            {
                // The cancel state is read from the progress object before EndProgress is called.
                userCanceled = progress.IsCanceled;
                
                Application.EndProgress();

                // Closes without saving and quits whether the import succeeded, failed or was cancelled.
                msProject.FileCloseAll(PjSaveType.pjDoNotSave);
                msProject.Quit(PjSaveType.pjDoNotSave);

                // Cancellation is checked before errorOccurred, so a cancel wins when both are
                // set. An exception thrown inside finally replaces any exception still propagating
                // from the try block.
                if (userCanceled)
                {
                    rootTask = null;
                    result.RootTask = null;

                    throw new TimelinerDataSourceProviderException(
                        TimelinerDataSourceProviderExceptionStatus.ErrorUserCancelled,
                        null
                    );
                }

                if (errorOccurred)
                {
                    rootTask = null;
                    result.RootTask = null;

                    throw new TimelinerDataSourceProviderException(
                        TimelinerDataSourceProviderExceptionStatus.Error,
                        null
                    );
                }

                // Success path. TaskTypeWasSet is true only when a task type field is mapped on
                // the data source.
                result.RootTask = rootTask;
                result.TaskTypeWasSet = !dataSource.TaskTypeField.IsUndefined;
            }

            return result;
        }

        /// <summary>
        /// Depth-first and recursive. The node is built, its children are recursed into and
        /// attached to it first, then its own fields are filled, and last it is attached to parent.
        /// The counter therefore advances in post-order, children before their parent.
        /// </summary>
        public void AddTimelinerTaskFromMsProjectTask(
            TimelinerDataSource dataSource,
            Project project,
            Task msProjectTask,
            TimelinerTask parent,
            Progress progress
        )
        {
            TimelinerTask timelinerTask = new TimelinerTask();
            
            // DisplayId comes from ID, while the default SynchronizationId below comes from
            // UniqueID.
            timelinerTask.DisplayId = msProjectTask.ID.ToString();
            timelinerTask.DisplayName = msProjectTask.Name;
            
            if (msProjectTask.OutlineChildren.Count > 0)
            {
                foreach (Task child in msProjectTask.OutlineChildren)
                {
                    // A cancel mid-subtree skips the remaining siblings. Because of the check near
                    // the end, the node being built is then not attached to its parent either.
                    if (progress.IsCanceled)
                    {
                        break;
                    }

                    AddTimelinerTaskFromMsProjectTask(
                        dataSource,
                        project,
                        child,
                        timelinerTask,
                        progress
                    );
                }
            }

            // When no field is mapped, UniqueID is used. A mapped field returns whatever
            // StringValueOfTaskField gives, which is null if its Id does not parse.
            if (dataSource.TaskSynchronizationIdField.IsUndefined)
            {
                timelinerTask.SynchronizationId = msProjectTask.UniqueID.ToString();
            }
            else
            {
                timelinerTask.SynchronizationId = StringValueOfTaskField(
                    msProjectTask,
                    dataSource.TaskSynchronizationIdField
                );
            }

            // No fallback: an unmapped task type field yields null.
            timelinerTask.SimulationTaskTypeName = StringValueOfTaskField(
                msProjectTask,
                dataSource.TaskTypeField
            );

            // The defaults read Start and Finish directly. The value goes through ToString and
            // back through DateTimeFromString in the current culture, so text that will not parse
            // becomes null.
            if (dataSource.TaskPlannedStartField.IsUndefined)
            {
                timelinerTask.PlannedStartDate = DateTimeFromString(msProjectTask.Start.ToString());
            }
            else
            {
                timelinerTask.PlannedStartDate = DateTimeValueOfMsProjectTaskField(
                    msProjectTask,
                    dataSource.TaskPlannedStartField
                );
            }

            if (dataSource.TaskPlannedEndField.IsUndefined)
            {
                timelinerTask.PlannedEndDate = DateTimeFromString(msProjectTask.Finish.ToString());
            }
            else
            {
                timelinerTask.PlannedEndDate = DateTimeValueOfMsProjectTaskField(
                    msProjectTask,
                    dataSource.TaskPlannedEndField
                );
            }

            // Set actual start and actual end date from MSP task if specified.
            timelinerTask.ActualStartDate = DateTimeValueOfMsProjectTaskField(
                msProjectTask,
                dataSource.TaskActualStartField
            );

            // Like the actual start, an unmapped field yields null, because StringValueOfTaskField
            // returns null before any property lookup.
            timelinerTask.ActualEndDate = DateTimeValueOfMsProjectTaskField(
                msProjectTask,
                dataSource.TaskActualEndField
            );

            // Set material cost
            timelinerTask.MaterialCost = DoubleValueOfMsProjectTaskField(
                msProjectTask,
                dataSource.TaskMaterialCostField
            );

            // Set labor cost
            timelinerTask.LaborCost = DoubleValueOfMsProjectTaskField(
                msProjectTask,
                dataSource.TaskLaborCostField
            );

            // Set equipment cost
            timelinerTask.EquipmentCost = DoubleValueOfMsProjectTaskField(
                msProjectTask,
                dataSource.TaskEquipmentCostField
            );

            // Set Subcontractor cost
            timelinerTask.SubcontractorCost = DoubleValueOfMsProjectTaskField(
                msProjectTask,
                dataSource.TaskSubcontractorCostField
            );

            // User fields 0 to 9. Only mapped fields are written, so unmapped slots keep the
            // TimelinerTask's own values.
            for (int index = 0; index < 10; index++)
            {
                TimelinerDataSourceField field = dataSource.GetUserFieldByIndex(index);

                if (!field.IsUndefined)
                {
                    string value = StringValueOfTaskField(msProjectTask, field);

                    timelinerTask.SetUserFieldByIndex(index, value);
                }
            }

            // The node is attached, and the counter advanced, only when no cancel has been
            // requested, so the counter equals the number of tasks added to the tree.
            if (!progress.IsCanceled)
            {
                parent.Children.Add(timelinerTask);
                ++m_tasks_added;
            }

            // The result is a fraction from 0 to 1, not a percentage. Example: 5 tasks added with
            // NumberOfTasks = 50 gives 5 / 0.5 = 10, then 10 / 100 = 0.1. It is updated after
            // every task, including ones skipped by a cancel.
            double percentageComplete = m_tasks_added / (project.NumberOfTasks * 0.01) / 100;
            progress.Update(percentageComplete);
        }

        public override TimelinerValidateSettingsResult ValidateSettings(
            TimelinerDataSource dataSource
        )
        {
            // Every mapping is accepted: validation always reports success without looking at the
            // data source.
            return new TimelinerValidateSettingsResult(true);
        }

        public override bool IsAvailable
        {
            get
            {
                return m_is_available;
            }
        }

#region Private stuff

        //-------------------------------------------------
        private DateTime? DateTimeFromString(string dateStr)
        {
            // Ensure that the date can be parsed
            try
            {
                // Convert.ToDateTime uses the current culture, the same culture the callers'
                // ToString used to produce the text. Only FormatException is mapped to null.
                return Convert.ToDateTime(dateStr);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        //-------------------------------------------------
        private DateTime? DateTimeValueOfMsProjectTaskField(
            Task msProjectTask,
            TimelinerDataSourceField field
        )
        {
            // An unmapped field gives null here, so no parsing is attempted.
            string dateStr = StringValueOfTaskField(msProjectTask, field);

            if (dateStr == null)
                return null;

            return DateTimeFromString(dateStr);
        }

        //-------------------------------------------------
        private double? DoubleValueOfMsProjectTaskField(
            Task msProjectTask,
            TimelinerDataSourceField field
        )
        {
            if (field.IsUndefined)
                return null;

            string doubleStr = StringValueOfTaskField(msProjectTask, field);

            if (doubleStr == null)
                return null;

            // Ensure that the double value can be parsed
            try
            {
                return Convert.ToDouble(doubleStr);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        //-------------------------------------------------
        public string StringValueOfTaskField
        (
            Task msProjectTask,
            TimelinerDataSourceField field
        )
        {
            if (field.IsUndefined)
                return null;

            // Note: the marshalled MS Project Task class fields
            // are the same as the SupportedMsProjectField enum

            SupportedMsProjectField msProjectField;

            // field.Id must be an enum member name, as BuildAvailableFields produces. The parse is
            // case-sensitive, and only FormatException is handled here.
            try
            {
                // Parse the string into the enumeration value
                msProjectField = (SupportedMsProjectField) Enum.Parse(
                    typeof(SupportedMsProjectField),
                    field.Id
                );
            }
            catch (FormatException)
            {
                return null;
            }

            // Reads the property of that name from the interop Task through reflection and returns
            // its text. For example, Id "Cost1" reads Task.Cost1, so the enum names must stay
            // identical to the Task property names.
            return typeof(Task).InvokeMember(
                msProjectField.ToString(),
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty,
                null,
                msProjectTask,
                NO_PARAMETERS
            ).ToString();
        }

#endregion
    }
}

#pragma warning restore 1591
