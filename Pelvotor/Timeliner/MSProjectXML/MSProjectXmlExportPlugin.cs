/*
 * Exports the main document's Timeliner task tree to a Microsoft Project XML file. Execute runs
 * ExportTimelinerSchedule, which warns when a root task comes from a data source, asks for a path,
 * reads two export options, builds the Project element and writes it. CreateProjectNode must build
 * the Tasks element before the start and finish dates, because TraverseTask fills m_tasks and
 * widens m_project_start and m_project_finish while walking the tree depth first.
 * AssignAllTasksUID then gives each task a unique non-zero UID, and CreateField and
 * CreateExAttribute turn each WrappedTask into one Task element, with empty elements dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Globalization;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Timeliner.MSProjectXML
{
    using LcUOption = PelvoTor.clr.LcUOption;

    [Plugin("MSProjectXMLExportPlugin", "Pelvotor",
     DisplayName = "Export MS Project XML (non-localized)"
     )]
    [AddInPlugin(AddInLocation.None)]
    [Strings("Timeliner.ProjectExport.name")]
    [Interface("TimelinerTasksExport", "Pelvotor", DisplayName = "Export MS Project XML (non-localized)")]
    [Autodesk.Pelvotor.Internal.ApiImplementation.PluginLicense("<PLUGIN_LICENSE_KEY>")]
    public class MSProjectXmlExportPlugin : AddInPlugin
    {
        /// <summary>
        /// Timeliner of the main document; every walk over tasks and the data-source check read its
        /// Tasks collection.
        /// </summary>
        private DocumentTimeliner m_doc_tl;
        /// <summary>
        /// Earliest date found over all tasks; cleared in CreateProjectNode, lowered by
        /// TraverseTask, and set to DateTime.Now in CreateTasksNode when no task has any date.
        /// </summary>
        private DateTime? m_project_start;
        /// <summary>
        /// Latest date found over all tasks, only ever raised by TraverseTask; CreateProjectNode
        /// lifts it to the start when it is null or earlier.
        /// </summary>
        private DateTime? m_project_finish;
        /// <summary>
        /// Flat list of all tasks in depth-first pre-order, rebuilt by each CreateTasksNode call; a
        /// task's index plus one becomes its ID.
        /// </summary>
        private List<WrappedTask> m_tasks;

        /// <summary>
        /// Every element name is built from this namespace, so all output elements carry the
        /// Project schema namespace.
        /// </summary>
        private readonly XNamespace m_ms_project_namespace;

        /// <summary>
        /// If modified, never indent the start time for the actuall start and finish time of a task
        /// </summary>
        private bool m_fix_start_dates;
        /// <summary>
        /// Read from options on each export; when set, Duration and RemainingDuration come from the
        /// planned dates instead of the fixed 8 hours.
        /// </summary>
        private bool m_fix_duration;

        public MSProjectXmlExportPlugin()
        {
            // Bound once when the plugin object is created; each export afterwards reads this same
            // timeliner.
            m_doc_tl = Application.MainDocument.GetTimeliner();
            m_ms_project_namespace = "http://schemas.microsoft.com/project";
        }

        #region implement timeliner interface

        /// <summary>
        /// Returns 1 whenever ExportTimelinerSchedule returns true and -1 when it returns false;
        /// the parameters are not read.
        /// </summary>
        public override int Execute(params string[] parameters)
        {
            if (!ExportTimelinerSchedule())
                return -1;

            return 1;
        }

        #endregion

        /// <summary>
        /// Collect all tasks from timeliner tree, and write relevant fields to xml file.
        /// </summary>
        /// <returns>If export successfully, return true; else return false</returns>
        private bool ExportTimelinerSchedule()
        {
            // The warning comes before the file dialog, so choosing Cancel ends the export without
            // asking for a path.
            if (ScheduleUsesDataSources())
            {
                // warn the user about potential problems with this export
                if (NWMessageBox.Show(GetStringSafe("MSPROJECT_EXPORT_DATASOURCE_WARNING"), DialogButtons.OKCancel) == NWDialogResult.Cancel)
                    return false;
            }

            // An empty path means the dialog was closed without a name, which ends the export with
            // false.
            var file_path = GetExportFilePath();
            if (string.IsNullOrEmpty(file_path))
                return false;

            // Both options are read on every export; they decide ConstraintType, ConstraintDate,
            // Duration and RemainingDuration in CreateField, so they must be set before
            // CreateProjectNode runs.
            m_fix_start_dates = LcUOption.GetBoolean("tools.lctimeliner.export.xml.fix_start_dates");
            m_fix_duration = LcUOption.GetBoolean("tools.lctimeliner.export.xml.fix_duration");

            // create xml
            var project_xml = CreateProjectNode();
            // AddFirst places Name ahead of the children CreateProjectNode created; the value is
            // the file name with its extension, e.g. "plan.xml" for a path ending in
            // "\out\plan.xml".
            project_xml.AddFirst(new XElement(m_ms_project_namespace + "Name", 
                Path.GetFileName(file_path))); // add project name - a required element
                
            // Declared outside the try so that finally can close it even when the constructor or
            // Save throws.
            StreamWriter writer = null;
            try
            {
                // This constructor creates the file or overwrites an existing one; only the two
                // exception types below become a message, any other exception leaves the method
                // once finally has run.
                writer = new StreamWriter(file_path);
                project_xml.Save(writer);
            }
            catch (Exception e) when (e is UnauthorizedAccessException || e is IOException)
            {
                // an IOException is thrown when the XML file is already in use - for instance, opened in MS Project -
                // and an UnauthorizedAccessException when it may not be written
                NWMessageBox.Show(string.Format(TryGetString("MSPROJECT_EXPORT_ACCESS_FAIL{0}"), file_path), NWMessageBox.Icon.Error);
            }
            finally
            {
                // make sure the file is released even when a different exception is thrown
                if (writer != null)
                    writer.Close();
            }

            return true;
        }

        private string GetExportFilePath()
        {
            // The dialog's return value is not checked; a cancelled dialog leaves FileName empty,
            // which ExportTimelinerSchedule treats as no export.
            SaveFileDialog file_dialog = new SaveFileDialog();
            file_dialog.Title = TryGetString("MSPROJECT_EXPORT_DIALOG_TITLE");
            file_dialog.Filter = TryGetString("MSPROJECT_EXPORT_DIALOG_FILTER");

            file_dialog.ShowDialog();
            return file_dialog.FileName;
        }

        /// <summary>
        /// Only the top-level tasks are checked, and the first data-source root found returns true
        /// at once; an empty task list gives false.
        /// </summary>
        private bool ScheduleUsesDataSources()
        {
            // The easiest way is to traverse the root tasks and look for the IsDataSourceRootTask property
            foreach (var task in m_doc_tl.Tasks)
            {
                if (task.IsDataSourceRootTask)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the Project element: the four children created here come first, followed by
        /// StartDate, FinishDate, the header constants, and finally the ExtendedAttributes,
        /// Calendars and Tasks sections.
        /// </summary>
        private XElement CreateProjectNode()
        {
            // Cleared so that TraverseTask searches for the minimum afresh on this export.
            m_project_start = null;

            // Write project properties
            // Force as auto-schedule and default calendar
            var project_node = new XElement(m_ms_project_namespace + "Project",
                new XElement(m_ms_project_namespace + "ScheduleFromStart", MS_XML_TRUE), // render the timeline schedule as auto-schedule starting from specified start time
                new XElement(m_ms_project_namespace + "CalendarUID", m_calendar_id_8hours), // 8 hours working day as base calendar
                new XElement(m_ms_project_namespace + "FYStartDate", 1),
                new XElement(m_ms_project_namespace + "TaskUpdatesResource", 1)); // had to set this parameter to true because by default MS Project 2013 changes tasks duration every time it receives a modified task.

            // Write project's extended attributes
            var ex_attributes_node = CreateExtendedAttributesNode();

            // Write availible calendars
            var calendars_node = CreateCalendarsNode();

            // Must run before the StartDate and FinishDate nodes are filled, because it walks the
            // tree and sets m_project_start and m_project_finish.
            var task_node = CreateTasksNode();

            // write start date
            var start_node = new XElement(m_ms_project_namespace + "StartDate");
            // The start is never null here, since CreateTasksNode falls back to DateTime.Now when
            // no task carries a date.
            SetDateTimeValue(start_node, m_project_start);

            // don't allow project to finish before start - MS Project will fail at importing XML
            if (m_project_finish == null || m_project_finish < m_project_start)
                m_project_finish = m_project_start;

            // When no task has any date, both StartDate and FinishDate end up as the moment of
            // export.
            var finish_node = new XElement(m_ms_project_namespace + "FinishDate");
            SetDateTimeValue(finish_node, m_project_finish);

            // Children are appended in this order, so the XML order is fixed by these lines and
            // not by element names.
            project_node.Add(start_node);
            project_node.Add(finish_node);
            project_node.Add(new XElement(m_ms_project_namespace + "CurrencyDigits", DEFAULT_CURRENCY_DIGITS));
            project_node.Add(new XElement(m_ms_project_namespace + "CurrencySymbol", DEFAULT_CURRENCY_SYMBOL));
            project_node.Add(new XElement(m_ms_project_namespace + "CurrencySymbolPosition", DEFAULT_CURRENCY_SYMBOL_POSITION));
            project_node.Add(new XElement(m_ms_project_namespace + "MinutesPerDay", DEFAULT_MINUTES_PER_DAY));
            project_node.Add(new XElement(m_ms_project_namespace + "MinutesPerWeek", DEFAULT_MINUTES_PER_WEEK));
            project_node.Add(new XElement(m_ms_project_namespace + "DaysPerMonth", DEFAULT_DAYS_PER_MONTH));
            project_node.Add(new XElement(m_ms_project_namespace + "DurationFormat", DEFAULT_DURATION_FORMAT));
            project_node.Add(new XElement(m_ms_project_namespace + "WorkFormat", DEFAULT_WORK_FORMAT));
            project_node.Add(new XElement(m_ms_project_namespace + "FiscalYearStart", DEFAULT_FISCAL_YEAR_START));
            project_node.Add(new XElement(m_ms_project_namespace + "WeekStartDay", DEFAULT_WEEK_START_DAY));
            project_node.Add(new XElement(m_ms_project_namespace + "ProjectExternallyEdited", DEFAULT_PROJECT_EXTERNALLY_EDITED));
            project_node.Add(ex_attributes_node);
            project_node.Add(calendars_node);
            project_node.Add(task_node);
            return project_node;
        }

        /// <summary>
        /// One ExtendedAttribute definition per XMLExAttribute member, in enum order;
        /// CreateExAttribute later refers to each definition by the same FieldID.
        /// </summary>
        private XElement CreateExtendedAttributesNode()
        {
            var ex_attributes_node = new XElement(m_ms_project_namespace + "ExtendedAttributes");

            foreach (XMLExAttribute ex_attribute in Enum.GetValues(typeof(XMLExAttribute)))
            {
                ex_attributes_node.Add(CreateExtendedAttributeNode(ex_attribute));
            }
            return ex_attributes_node;
        }

        private XElement CreateExtendedAttributeNode(XMLExAttribute attribute)
        {
            // For example the member Synchronization_ID gives the name "Synchronization ID" and
            // the alias "Pelvotor Synchronization ID".
            var name = attribute.ToString().Replace ('_', ' ');
            // The member's numeric value is written as the FieldID, so it must match the FieldID
            // written for each task in CreateExAttribute, which uses the same cast.
            var id = (uint)attribute;

            // MS Project does not permit '_' charactor in values, so we will replace all '_' with ' '.
            return new XElement(m_ms_project_namespace + "ExtendedAttribute",
                new XElement(m_ms_project_namespace + "FieldID", id.ToString()),
                new XElement(m_ms_project_namespace + "FieldName", name),
                new XElement(m_ms_project_namespace + "Alias", "Pelvotor " + name)
            );
        }

        private XElement CreateCalendarsNode()
        {
            var calendars_node = new XElement(m_ms_project_namespace + "Calendars");
            // Only the 8-hour calendar is emitted; its UID is the one referenced by the project
            // header, the root task and every task's CalendarUID.
            calendars_node.Add(Create8HoursCalendarNode());
            return calendars_node;
        }

        private XElement Create24HoursCalendarNode()
        {
            var calendar_node = new XElement(m_ms_project_namespace + "Calendar",
                                     new XElement(m_ms_project_namespace + "UID", m_calendar_id_24hours),
                                     new XElement(m_ms_project_namespace + "Name", "24 Hours Working"),
                                     new XElement(m_ms_project_namespace + "IsBaseCalendar", 1),
                                     new XElement(m_ms_project_namespace + "BaseCalendarUID", -1));

            var weekday_node = new XElement(m_ms_project_namespace + "WeekDays");

            for (int i = 1; i <= 7; i++)        // Start the day of week from 1 - Sunday
            {
                weekday_node.Add(
                    new XElement(m_ms_project_namespace + "WeekDay",
                        new XElement(m_ms_project_namespace + "DayType", i),
                        new XElement(m_ms_project_namespace + "DayWorking", 1),
                        new XElement(m_ms_project_namespace + "WorkingTimes",
                            new XElement(m_ms_project_namespace + "WorkingTime",
                                new XElement(m_ms_project_namespace + "FromTime", "00:00:00"),
                                new XElement(m_ms_project_namespace + "ToTime", "00:00:00")
                            )
                        )
                    )
                );
            }
            calendar_node.Add(weekday_node);
            return calendar_node;
        }

        // create the same calendar as in MS Project as default.
        private XElement Create8HoursCalendarNode()
        {
            var calendar_node = new XElement(m_ms_project_namespace + "Calendar",
                                     new XElement(m_ms_project_namespace + "UID", m_calendar_id_8hours),
                                     new XElement(m_ms_project_namespace + "Name", TryGetString("MSPROJECT_EXPORT_8HOURS_CALENDAR_NAME")),
                                     new XElement(m_ms_project_namespace + "IsBaseCalendar", 1),
                                     new XElement(m_ms_project_namespace + "BaseCalendarUID", -1));

            var weekday_node = new XElement(m_ms_project_namespace + "WeekDays");

            // DayType runs 1 to 7 and every day is marked working with 08:00 to 12:00 and 13:00 to
            // 17:00, that is 4 + 4 = 8 hours, matching the 480 minutes per day in the project
            // header.
            for (int i = 1; i <= 7; i++)        // Start the day of week from 1 - Sunday
            {
                weekday_node.Add(
                    new XElement(m_ms_project_namespace + "WeekDay",
                        new XElement(m_ms_project_namespace + "DayType", i),
                        new XElement(m_ms_project_namespace + "DayWorking", MS_XML_TRUE),
                        new XElement(m_ms_project_namespace + "WorkingTimes",
                            new XElement(m_ms_project_namespace + "WorkingTime",
                                new XElement(m_ms_project_namespace + "FromTime", "08:00:00"),
                                new XElement(m_ms_project_namespace + "ToTime", "12:00:00")
                            ),
                            new XElement(m_ms_project_namespace + "WorkingTime",
                                new XElement(m_ms_project_namespace + "FromTime", "13:00:00"),
                                new XElement(m_ms_project_namespace + "ToTime", "17:00:00")
                            )
                        )
                    )
                );
            }
            calendar_node.Add(weekday_node);
            return calendar_node;
        }

        /// <summary>
        /// Builds the Tasks element in a fixed order: collect and number all tasks, settle the
        /// project start, assign UIDs, add the root task first, then one Task element per collected
        /// task.
        /// </summary>
        private XElement CreateTasksNode()
        {
            var tasks_node = new XElement(m_ms_project_namespace + "Tasks");
            // A new list on every export; TraverseTask appends in pre-order, so each parent
            // precedes its children.
            m_tasks = new List<WrappedTask>();
            foreach (var tl_task in m_doc_tl.Tasks)
            {
                var task = new WrappedTask(tl_task);
                // A top-level task's WBS is its 1-based position, e.g. the third root task gets
                // "3"; TraverseTask extends it for children.
                task.WBS = (m_doc_tl.Tasks.IndexOf(tl_task) + 1).ToString();
                TraverseTask(task);
            }

            // No task had any planned or actual date, so DateTime.Now gives StartDate, Resume and
            // undated Start fields a value.
            if (m_project_start == null)
                m_project_start = DateTime.Now;

            // assign UIDs to all tasks
            AssignAllTasksUID();

            // add hidden root task - must be the first one
            tasks_node.Add(CreateRootTask());

            // Progress is the share of tasks already written: with 4 tasks the updates are 0,
            // 0.25, 0.5, 0.75 and then 1.0 after the loop; an empty list skips the loop, so Count
            // is never used as a divisor.
            var progress = Application.BeginProgress();
            var counter = 0;

            foreach (var task in m_tasks)
            {
                progress.Update((double)counter++ / m_tasks.Count);
                // add the task to the Tasks node
                tasks_node.Add(CreateTaskNode(task));
            }
            progress.Update(1.0);
            Application.EndProgress();

            return tasks_node;
        }

        /// <summary>
        /// Produces one Task element from the standard fields followed by the extended attributes;
        /// elements left without text or children are not added.
        /// </summary>
        private XElement CreateTaskNode(WrappedTask task)
        {
            var task_node = new XElement(m_ms_project_namespace + "Task");

            // Element order inside each Task follows the declaration order of XMLField, and each
            // element is named after its member.
            foreach (XMLField field in Enum.GetValues(typeof(XMLField)))
            {
                AddValidNode(task_node, CreateField(field, task));
            }

            // An attribute with an empty value comes back as a bare ExtendedAttribute element,
            // which AddValidNode drops.
            foreach (XMLExAttribute ex_attribute in Enum.GetValues(typeof(XMLExAttribute)))
            {
                AddValidNode(task_node, CreateExAttribute(ex_attribute, task));
            }

            return task_node;
        }

        private XElement CreateRootTask()
        {
            // Root summary task with UID 0, ID 0 and outline level 0; AssignAllTasksUID never
            // hands out 0 and real task IDs start at 1, so no task collides with it.
            var task_node = new XElement(m_ms_project_namespace + "Task",
                new XElement(m_ms_project_namespace + "UID", 0),
                new XElement(m_ms_project_namespace + "ID", 0),
                new XElement(m_ms_project_namespace + "IsNull", 0),
                new XElement(m_ms_project_namespace + "WBS", "0"),
                new XElement(m_ms_project_namespace + "OutlineNumber", "0"),
                new XElement(m_ms_project_namespace + "OutlineLevel", 0),
                new XElement(m_ms_project_namespace + "Priority", m_standard_priority),
                new XElement(m_ms_project_namespace + "Duration", "PT87H0M0S"),
                new XElement(m_ms_project_namespace + "DurationFormat", DEFAULT_DURATION_FORMAT),
                new XElement(m_ms_project_namespace + "Summary", MS_XML_TRUE),
                new XElement(m_ms_project_namespace + "IsSubproject", MS_XML_FALSE),
                new XElement(m_ms_project_namespace + "CalendarUID", m_calendar_id_8hours)
            );
            return task_node;
        }

        /// <summary>
        /// Creates the element named after the field and fills it from the wrapped task; a field
        /// with no case here, or a case that sets nothing, returns an empty element that the caller
        /// drops.
        /// </summary>
        private XElement CreateField(XMLField field, WrappedTask wTask)
        {
            var task = wTask.Task;
            // A task with no children is a leaf; this decides both ConstraintType and Summary.
            var is_leaf_node = task.Children.Count == 0;

            var node = new XElement(m_ms_project_namespace + field.ToString());
            switch (field)
            {
                case XMLField.Name:
                    string name = null;
                    // Tabs in the display name become spaces; a null name leaves the element
                    // empty, so no Name is written.
                    if (task.DisplayName != null)
                    {
                        name = task.DisplayName.Replace('\t', ' ');
                    }
                    SetValue(node, name);
                    break;
                case XMLField.ID:
                    // ID is the task's 1-based position in the pre-order list, e.g. the first
                    // child of the first root task gets 2.
                    node.SetValue(m_tasks.IndexOf(wTask) + 1);
                    break;
                case XMLField.UID:
                    node.SetValue(wTask.UID);
                    break;
                case XMLField.ConstraintType:
                    ConstraintType constraint;
                    // With fix_start_dates, leaves are pinned with Must_Start_On and summary tasks
                    // with Start_No_Earlier_Than, both relying on the ConstraintDate below;
                    // otherwise every task is As_Soon_As_Possible.
                    if (m_fix_start_dates)
                    {
                        if (is_leaf_node)
                            constraint = ConstraintType.Must_Start_On;
                        else
                            constraint = ConstraintType.Start_No_Earlier_Than;
                    }
                    else
                        constraint = ConstraintType.As_Soon_As_Possible;

                    node.SetValue((int)constraint);
                    break;
                case XMLField.ConstraintDate:
                    // ConstraintDate is only filled when fix_start_dates is on and a planned start
                    // exists; in any other case the element stays empty and is dropped.
                    if (m_fix_start_dates)
                    {
                        if (task.PlannedStartDate.HasValue)
                            SetDateTimeValue(node, task.PlannedStartDate);
                    }
                    break;
                case XMLField.FixedCostAccrual:
                    node.SetValue(3);     // match with "accrue at"
                    break;
                case XMLField.WBS:
                    node.SetValue(wTask.WBS);
                    break;
                // OutlineNumber repeats the WBS path, so a task at "2.1.3" carries that string in
                // both elements.
                case XMLField.OutlineNumber:
                    node.SetValue(wTask.WBS);
                    break;
                case XMLField.OutlineLevel:
                    // Top-level tasks are at level 1 and each nesting step adds one, while the
                    // root task sits at 0.
                    node.SetValue(wTask.Level);
                    break;
                case XMLField.Resume:
                    // Every task gets the same Resume value, the project start.
                    SetDateTimeValue(node, m_project_start);
                    break;
                case XMLField.ResumeValid:
                    node.SetValue("0");
                    break;
                case XMLField.ActualStart:
                    if (task.ActualStartDate != null)
                    {
                        SetDateTimeValue(node, task.ActualStartDate);
                    }
                    break;
                case XMLField.ActualFinish:
                    if (task.ActualEndDate != null)
                    {
                        SetDateTimeValue(node, task.ActualEndDate);
                    }
                    break;
                case XMLField.ActualDuration:
                    // ActualDuration is always zero; ConvertTimeSpan returns "PT0H0M0S" for
                    // TimeSpan.Zero.
                    node.Add(ConvertTimeSpan(TimeSpan.Zero));
                    break;
                case XMLField.Start:
                    // A task without a planned start takes the project start.
                    if (task.PlannedStartDate != null)
                    {
                        SetDateTimeValue(node, task.PlannedStartDate);
                    }
                    else
                        SetDateTimeValue(node, m_project_start);
                    break;
                case XMLField.Duration:
                case XMLField.RemainingDuration:
                    if (m_fix_duration)
                    {
                        // The cast applies to TotalDays before the multiplication: a span of 2.5
                        // days becomes 2 × 8 = 16 hours, written "PT16H0M0S"; a span under one day
                        // gives 0 hours.
                        if (task.PlannedStartDate.HasValue && task.PlannedEndDate.HasValue)
                        {
                            // use approximate project duration to match start/end times
                            SetDuration(node, (int)(task.PlannedEndDate.Value - task.PlannedStartDate.Value).TotalDays * 8);
                            break;
                        }
                    }
                    // Reached when the option is off or a planned date is missing; 8 hours is one
                    // working day of the 8-hour calendar.
                    SetDuration(node, 8);
                    break;
                case XMLField.PercentComplete:
                    // matches the behaviour when indirect completion unchecked. We are therefore relying on the Is Completed field.
                    node.SetValue(0);
                    break;
                case XMLField.CalendarUID:
                    node.SetValue(m_calendar_id_8hours);
                    break;
                case XMLField.Notes:
                    // Comments are numbered in order, e.g. two comments "A" and "B" give "1: A\n2:
                    // B\n"; a task with no comments gets an empty Notes element, which is dropped.
                    node.SetValue(ConvertComments(task));
                    break;
                case XMLField.Active:
                    // An enabled task is written as 1, a disabled one as 0.
                    node.SetValue(task.IsEnabled ? MS_XML_TRUE : MS_XML_FALSE);
                    break;
                case XMLField.IsNull:
                    node.SetValue(MS_XML_FALSE);
                    break;
                case XMLField.DurationFormat:
                    node.SetValue(DEFAULT_DURATION_FORMAT);
                    break;
                case XMLField.Summary:
                    // if true, Task is a summary task. Important if exporting as Auto-Scheduled, as Tasks that are NOT 
                    // summary (indicated by 0) will be editable in MSP. With it, they will also be schedualed manually!
                    node.SetValue(is_leaf_node ? MS_XML_FALSE : MS_XML_TRUE);   
                    break;
                case XMLField.IsSubproject:
                    node.SetValue(MS_XML_FALSE);
                    break;
                case XMLField.Priority:
                    node.SetValue(m_standard_priority);
                    break;
            }
            return node;
        }

        /// <summary>
        /// Builds one task-level ExtendedAttribute whose FieldID matches the definition written by
        /// CreateExtendedAttributeNode.
        /// </summary>
        private XElement CreateExAttribute(XMLExAttribute attribute, WrappedTask wTask)
        {
            var task = wTask.Task;
            var node = new XElement(m_ms_project_namespace + "ExtendedAttribute");
            // Starts empty, so a member with no case here or a null task value yields no children.
            var value = string.Empty;
            switch (attribute)
            {
                case XMLExAttribute.Task_Type:
                    value = task.SimulationTaskTypeName;
                    break;
                case XMLExAttribute.Synchronization_ID:
                    value = task.SynchronizationId;
                    break;
                case XMLExAttribute.Display_ID:
                    value = task.DisplayId;
                    break;
                case XMLExAttribute.User1:
                    value = task.User1;
                    break;
                case XMLExAttribute.User2:
                    value = task.User2;
                    break;
                case XMLExAttribute.User3:
                    value = task.User3;
                    break;
                case XMLExAttribute.User4:
                    value = task.User4;
                    break;
                case XMLExAttribute.User5:
                    value = task.User5;
                    break;
                case XMLExAttribute.User6:
                    value = task.User6;
                    break;
                case XMLExAttribute.User7:
                    value = task.User7;
                    break;
                case XMLExAttribute.User8:
                    value = task.User8;
                    break;
                case XMLExAttribute.User9:
                    value = task.User9;
                    break;
                case XMLExAttribute.User10:
                    value = task.User10;
                    break;
                case XMLExAttribute.TotalCost:
                    // Costs are written multiplied by 100, e.g. a cost of 12.5 becomes "1250"; a
                    // null cost leaves the value empty.
                    if (task.TotalCost != null)
                        value = (task.TotalCost * 100).ToString();
                    break;
                case XMLExAttribute.MaterialCost:
                    if (task.MaterialCost != null)
                        value = (task.MaterialCost * 100).ToString();
                    break;
                case XMLExAttribute.LabourCost:
                    if (task.LaborCost != null)
                        value = (task.LaborCost * 100).ToString();
                    break;
                case XMLExAttribute.EquipmentCost:
                    if (task.EquipmentCost != null)
                        value = (task.EquipmentCost * 100).ToString();
                    break;
                case XMLExAttribute.SubContractorCost:
                    if (task.SubcontractorCost != null)
                        value = (task.SubcontractorCost * 100).ToString();
                    break;
            }
            // A null or empty value leaves the node without children, so AddValidNode will drop
            // it.
            if (!string.IsNullOrEmpty(value))
            {
                var id = (uint)attribute;
                node.Add(new XElement(m_ms_project_namespace + "FieldID", id.ToString()),
                         new XElement(m_ms_project_namespace + "Value", value)
                );
            }
            return node;
        }

        /// <summary>
        /// Appends the task to m_tasks, widens the project date range with its dates, then recurses
        /// into each child with a deeper level and a longer WBS path.
        /// </summary>
        private void TraverseTask(WrappedTask task)
        {
            if (task == null)
                return;

            // Adding before visiting children gives pre-order, so a parent's ID is always lower
            // than its children's.
            m_tasks.Add(task);

            var start = TaskEarliestDate(task.Task);
            var end = TaskLatestDate(task.Task);

            // The project start is only lowered and the finish only raised; a task with no dates
            // at all leaves both unchanged.
            if (start != null && (m_project_start == null || start.Value.CompareTo(m_project_start) < 0))
                m_project_start = start;
            if (end != null && (m_project_finish == null || end.Value.CompareTo(m_project_finish) > 0))
                m_project_finish = end;
            foreach (var tl_child in task.Task.Children)
            {
                var child = new WrappedTask(tl_child);
                child.Level = task.Level + 1;
                // The child's WBS is the parent's path plus its 1-based index, e.g. the second
                // child of "1.3" becomes "1.3.2" with level 3.
                child.WBS = task.WBS + "." + (task.Task.Children.IndexOf(tl_child) + 1).ToString();
                TraverseTask(child);
            }
        }

        private DateTime? TaskEarliestDate(TimelinerTask task)
        {
            // Each side falls back from start to end, then the earlier side wins: no planned
            // start, a planned end on day 10 and an actual start on day 8 give day 8; if all four
            // dates are null the result is null.
            var planned_start_date = (task.PlannedStartDate != null) ? task.PlannedStartDate : task.PlannedEndDate;
            var actual_start_date = (task.ActualStartDate != null) ? task.ActualStartDate : task.ActualEndDate;
            if (planned_start_date != null && actual_start_date != null)
            {
                if (DateTime.Compare((DateTime)planned_start_date, (DateTime)actual_start_date) > 0)
                    return actual_start_date;
                else
                    return planned_start_date;
            }
            else
            {
                if (planned_start_date == null)
                    return actual_start_date;
                else
                    return planned_start_date;
            }
        }

        private DateTime? TaskLatestDate(TimelinerTask task)
        {
            // Mirror of TaskEarliestDate: each side falls back from end to start, then the later
            // side wins, so a task with only a planned start returns that start.
            var planned_end_date = (task.PlannedEndDate != null) ? task.PlannedEndDate : task.PlannedStartDate;
            var actul_end_date = (task.ActualEndDate != null) ? task.ActualEndDate : task.ActualStartDate;
            if (planned_end_date != null && actul_end_date != null)
            {
                if (DateTime.Compare((DateTime)planned_end_date, (DateTime)actul_end_date) < 0)
                    return actul_end_date;
                else
                    return planned_end_date;
            }
            else
            {
                if (planned_end_date == null)
                    return actul_end_date;
                else
                    return planned_end_date;
            }
        }

        /// <summary>
        /// Keeps a task's UID only when it is non-null, non-zero and the first of its value in list
        /// order; every other task gets the smallest positive integer not yet used. Example: UIDs
        /// 5, 5, null, 1 keep 5 and 1, then the second 5 becomes 2 and the null becomes 3.
        /// </summary>
        private void AssignAllTasksUID()
        {
            // go over the conversion of the task's SynchronizationID to UID to check which tasks have a valid UID
            var present_uids = new List<int>();
            var tasks_without_uid = new List<WrappedTask>();

            foreach (var task in m_tasks)
            {
                // we can't accept UID as 0 or any repetitive UID, so we assign a new UID for those conditions
                if (task.UID != null && !present_uids.Contains((int)task.UID) && task.UID != 0)
                    present_uids.Add((int)task.UID);
                else
                    tasks_without_uid.Add(task);
            }

            // assign new UID for tasks with empty or repeating ID
            int free_id = 1;
            foreach (var task in tasks_without_uid)
            {
                while (present_uids.Contains(free_id))
                    free_id++;
                // Setting the UID replaces the cached value, so the getter no longer parses the
                // synchronization ID for this task.
                task.UID = free_id;
                present_uids.Add(free_id);
            }
        }

        private TimeSpan? GetRemainingDuration(TimelinerTask task)
        {
            TimeSpan span = TimeSpan.Zero;
            if (task.ActualEndDate == null && GetPlannedDuration(task).Value.CompareTo(GetActualDuration(task).Value) > 0)
            {
                span = GetPlannedDuration(task).Value.Subtract(GetActualDuration(task).Value);
            }
            return span;
        }

        // Use HACKED PercentComplete calculated value from TimeSpansengaged compared to PlannedDuration
        // This can be NOT 0 or 100% when there is no SimulateTask->State members.
        private int GetPercentage(TimelinerTask task)
        {
            int percentage = 100;
            if (GetPlannedDuration(task).Value != TimeSpan.Zero)
            {
                percentage = (int)(GetActualDuration(task).Value.Ticks / GetPlannedDuration(task).Value.Ticks * 100);
                if (percentage > 100)
                {
                    percentage = 100;
                }
            }
            return percentage;
        }
        //End of HACK

        private string ConvertComments(TimelinerTask task)
        {
            // Each comment adds its number, a colon, its body and a newline to the string.
            var comment_string = string.Empty;
            int number = 1;
            foreach (var comment_item in task.Comments)
            {
                comment_string += string.Format("{0}: ", number++) + comment_item.Body + "\n";
            }
            return comment_string;
        }

        // XML requires no empty feilds. Set as empty for now.
        private TimeSpan? GetPlannedDuration(TimelinerTask task)
        {
            if (task.PlannedStartDate != null && task.PlannedEndDate != null)
            {
                return task.PlannedEndDate - task.PlannedStartDate;
            }
            return TimeSpan.Zero;
        }

        private TimeSpan? GetActualDuration(TimelinerTask task)
        {
            if (task.ActualStartDate != null && task.ActualEndDate != null)
            {
                return task.ActualEndDate - task.ActualStartDate;
            }
            return TimeSpan.Zero;
        }

        private void SetValue(XElement node, object value)
        {
            // A null value leaves the node empty, which lets AddValidNode drop it.
            if (value != null)
            {
                node.SetValue(value);
            }
        }

        private void SetDateTimeValue(XElement node, DateTime? time)
        {
            if (time != null)
            {
                // The "s" format writes the sortable pattern yyyy-MM-ddTHH:mm:ss with no time
                // zone; a null time leaves the node empty.
                node.SetValue(((DateTime)time).ToString("s"));
            }
        }

        private void SetDuration(XElement node, int hours)
        {
            // Only whole hours are written, e.g. 16 gives "PT16H0M0S".
            node.SetValue(string.Format("PT{0}H0M0S", hours));
        }

        private void AddValidNode(XElement parentNode, XElement node)
        {
            // XElement.Value joins all descendant text, so a node with text or with child elements
            // is kept and a fully empty one is skipped; a null node is ignored.
            if (node != null)
            {
                // only add the node if it has a value or child elements
                if (!string.IsNullOrEmpty(node.Value) || node.HasElements)
                {
                    parentNode.Add(node);
                }
            }
        }

        /// <summary>
        /// Convert a TimeSpan to string format which meet with MS project xml file
        /// </summary>
        private string ConvertTimeSpan(TimeSpan? span)
        {
            // Days are folded into the hour count, e.g. 1 day 2 hours 30 minutes gives
            // "PT26H30M0S"; null or zero gives "PT0H0M0S".
            if (span != null && span != TimeSpan.Zero)
            {
                var hours = ((TimeSpan)span).Days * 24 + ((TimeSpan)span).Hours;
                return string.Format("PT{0}H{1}M{2}S", hours, ((TimeSpan)span).Minutes, ((TimeSpan)span).Seconds);
            }
            return "PT0H0M0S";
        }

        /// <summary>
        /// Counts the weekdays between two dates. Monday is the first day of the week and Sunday the last.
        /// </summary>
        private int Weekdays(DateTime startDate, DateTime finishDate)
        {
            int firstDayOfWeek = (int)startDate.DayOfWeek == 0 ? 7 : (int)startDate.DayOfWeek;
            int lastDayOfWeek = (int)finishDate.DayOfWeek == 0 ? 7 : (int)finishDate.DayOfWeek;
            TimeSpan span = finishDate - startDate;

            if (firstDayOfWeek <= lastDayOfWeek)
                return span.Days / 7 * 5 + Math.Max(Math.Min(lastDayOfWeek + 1, 6) - firstDayOfWeek, 0);
            else
                return span.Days / 7 * 5 + Math.Min(lastDayOfWeek + 6 - Math.Min(firstDayOfWeek, 6), 5);
        }


        /// <summary>
        /// This wrapper provides us with UID field, which is a MS Project requirement.
        /// </summary>
        private class WrappedTask
        {
            public readonly TimelinerTask Task;
            /// <summary>
            /// Cached UID; stays null until it is set or a synchronization ID parses.
            /// </summary>
            private int? m_uid;

            public WrappedTask(TimelinerTask task)
            {
                Task = task;
                // Defaults that CreateTasksNode and TraverseTask overwrite: WBS always, and Level
                // for every child task.
                Level = 1;
                WBS = "1";
            }

            public int? UID
            {
                get
                {
                    if (m_uid == null)
                    {
                        // synchronization IDs for tasks should always be int
                        try
                        {
                            // Convert.ToInt32 returns 0 for a null string, which AssignAllTasksUID
                            // rejects; non-numeric text throws FormatException and leaves the
                            // cache null, so the ID is parsed again on the next read.
                            m_uid = Convert.ToInt32(Task.SynchronizationId);
                        }
                        catch (FormatException)
                        {
                            m_uid = null;
                        }
                    }
                    return m_uid;
                }
                set
                {
                    m_uid = value;
                }
            }

            // ID, UID and outline number are not saved fields, so we rebuild them here for the XML file,
            // thereby preserving task structure.

            public int Level { get; set; }

            /// <summary>
            /// Dotted 1-based path from the top-level task, also written as OutlineNumber.
            /// </summary>
            public string WBS { get; set; }
        }

        #region constants

        private const string m_calendar_id_24hours = "2024";
        /// <summary>
        /// UID of the only calendar written; the project header, the root task and each task's
        /// CalendarUID all refer to it.
        /// </summary>
        private const string m_calendar_id_8hours = "2008";

        /// <summary>
        /// The same priority is written on the root task and on every exported task.
        /// </summary>
        private const int m_standard_priority = 500;
        /// <summary>
        /// Boolean elements are written as 1 and 0 through these two constants.
        /// </summary>
        private const int MS_XML_TRUE = 1;
        private const int MS_XML_FALSE = 0;
        /// <summary>
        /// 480 minutes is 8 × 60, one day of the 8-hour calendar, and the 2400 below is 5 × 480.
        /// </summary>
        private const int DEFAULT_MINUTES_PER_DAY = 480;
        private const int DEFAULT_MINUTES_PER_WEEK = 2400;
        private const int DEFAULT_DAYS_PER_MONTH = 20;
        private const int DEFAULT_DURATION_FORMAT = 7;
        private const int DEFAULT_WORK_FORMAT = 2; // Hours
        private const int DEFAULT_FISCAL_YEAR_START = MS_XML_FALSE;
        private const int DEFAULT_WEEK_START_DAY = 1;
        private const int DEFAULT_CURRENCY_DIGITS = 2;
        private const string DEFAULT_CURRENCY_SYMBOL = "$";
        private const int DEFAULT_CURRENCY_SYMBOL_POSITION = 0;
        private const int DEFAULT_TASK_DURATION_FORMAT = 39; // days
        private const int DEFAULT_PROJECT_EXTERNALLY_EDITED = MS_XML_FALSE;

        #endregion
    }
}
