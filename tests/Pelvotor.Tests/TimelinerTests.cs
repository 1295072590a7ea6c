using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Timeliner;
using Autodesk.Pelvotor.Timeliner.CSVExport;
using Autodesk.Pelvotor.Timeliner.MSProjectXML;
using Autodesk.Pelvotor.Timeliner.VM;
using Autodesk.Pelvotor.Timeliner.VM.Gantt;
using Xunit;

namespace Pelvotor.Tests
{
    /// <summary>
    /// TimeLiner: the data source providers' imports into the document's TimeLiner (MPX, CSV) and the MS
    /// Project XML export of its task tree. The providers and the exporter are licensed plug-ins the host
    /// never loads, so the tests make them directly (behind the licence check).
    /// </summary>
    public class TimelinerTests
    {
        private static string WriteTemp(string extension, string text)
        {
            string path = Path.Combine(Path.GetTempPath(), "tlt_" + Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(path, text);
            return path;
        }

        private static TimelinerTask ImportedRoot(string dataSourceName)
        {
            return Application.MainDocument.GetTimeliner().Tasks.Single(t => t.DataSourceName == dataSourceName);
        }

        // An MPX file (date format d/m/yyyy, field definitions, three tasks of which one is a milestone,
        // a note) becomes a data source root task with the tasks under it.
        [Fact]
        public void MpxImportAddsTheFilesTasksWithDatesAndNotes()
        {
            string file = WriteTemp(".mpx",
                "MPX,Microsoft Project for Windows,4.0,ANSI\r\n" +
                "12,1,1,0,/,:,AM,PM\r\n" +
                "60,Name,ID,Unique ID,Start,Finish,Milestone\r\n" +
                "61,1,90,98,50,51,81\r\n" +
                "70,Excavate,1,101,4/3/2024 08:00,6/3/2024 17:00,No\r\n" +
                "71,\"Two diggers\u007Fon site\"\r\n" +
                "70,Pour slab,2,102,7/3/2024 08:00,8/3/2024 17:00,No\r\n" +
                "70,Slab done,3,103,8/3/2024 17:00,8/3/2024 17:00,Yes\r\n");
            var source = new TimelinerDataSource("MPX site plan") { ProjectIdentifier = file };

            new TimelinerMPXDataSourceProvider().ImportTasks(source);

            var root = ImportedRoot("MPX site plan");
            Assert.True(root.IsDataSourceRootTask);
            Assert.Equal("MPX site plan", root.DisplayName);
            var tasks = root.Children;
            Assert.Equal(new[] { "Excavate", "Pour slab", "Slab done" }, tasks.Select(t => t.DisplayName));
            Assert.Equal("101", tasks[0].SynchronizationId);
            Assert.Equal(new DateTime(2024, 3, 4, 8, 0, 0), tasks[0].PlannedStartDate);
            Assert.Equal(new DateTime(2024, 3, 6, 17, 0, 0), tasks[0].PlannedEndDate);
            Assert.Equal("Two diggers\non site", tasks[0].Comments.Single().Body);
            Assert.Null(tasks[2].PlannedEndDate);
            Assert.Contains(source.AvailableFields, f => f.Id == "Unique ID");
        }

        // A file whose first record is not the MPX header is reported as the provider reports it: a
        // message, and an import error.
        [Fact]
        public void MpxImportOfAFileWithoutTheMpxHeaderIsAnError()
        {
            string file = WriteTemp(".mpx", "70,Excavate,1,101,4/3/2024 08:00,6/3/2024 17:00\r\n");
            int messages = 0;
            CancelEventHandler silence = (s, e) => { messages++; e.Cancel = true; };
            NWMessageBox.PreMessageBox += silence;
            try
            {
                var error = Assert.Throws<TimelinerDataSourceProviderException>(() =>
                    new TimelinerMPXDataSourceProvider().ImportTasks(new TimelinerDataSource("MPX bad") { ProjectIdentifier = file }));
                Assert.Equal(TimelinerDataSourceProviderExceptionStatus.Error, error.Status);
                Assert.Equal(1, messages);
            }
            finally
            {
                NWMessageBox.PreMessageBox -= silence;
            }
        }

        // An MPX file whose tasks have no ID column (record 61 without field 90) still imports its tasks.
        [Fact]
        public void MpxImportOfAFileWithoutAnIdColumnAddsItsTasks()
        {
            string file = WriteTemp(".mpx",
                "MPX,Microsoft Project for Windows,4.0,ANSI\r\n" +
                "12,1,1,0,/,:,AM,PM\r\n" +
                "60,Name,Unique ID,Start,Finish\r\n" +
                "61,1,98,50,51\r\n" +
                "70,Excavate,101,4/3/2024 08:00,6/3/2024 17:00\r\n");

            new TimelinerMPXDataSourceProvider().ImportTasks(new TimelinerDataSource("MPX without IDs") { ProjectIdentifier = file });

            var task = ImportedRoot("MPX without IDs").Children.Single();
            Assert.Equal("Excavate", task.DisplayName);
            Assert.Equal("101", task.SynchronizationId);
        }

        // A data source whose file has moved since: the import, which may run off the UI thread, opens
        // no file dialog (UpdateDataSource asks for the file) and is an import error.
        [Fact]
        public void MpxImportOfAMovedFileIsAnErrorWithoutAFileDialog()
        {
            string file = Path.Combine(Path.GetTempPath(), "tlt_" + Guid.NewGuid().ToString("N") + ".mpx");
            var error = Assert.Throws<TimelinerDataSourceProviderException>(() =>
                new TimelinerMPXDataSourceProvider().ImportTasks(new TimelinerDataSource("MPX moved") { ProjectIdentifier = file }));
            Assert.Equal(TimelinerDataSourceProviderExceptionStatus.Error, error.Status);
        }

        // An MPX task whose date does not exist (31 February) fails the import, and the import's progress report
        // ends with it instead of staying open.
        [Fact]
        public void MpxImportFailingOnADateThatDoesNotExistEndsItsProgress()
        {
            string file = WriteTemp(".mpx",
                "MPX,Microsoft Project for Windows,4.0,ANSI\r\n" +
                "12,1,1,0,/,:,AM,PM\r\n" +
                "60,Name,ID,Unique ID,Start,Finish\r\n" +
                "61,1,90,98,50,51\r\n" +
                "70,Excavate,1,101,31/2/2024 08:00,6/3/2024 17:00\r\n");

            Assert.NotNull(Record.Exception(() =>
                new TimelinerMPXDataSourceProvider().ImportTasks(new TimelinerDataSource("MPX bad date") { ProjectIdentifier = file })));

            // The host's progress report (the engine stand-in keeps the one begun and not yet ended).
            Assert.Null(typeof(Application).GetField("s_progress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null));
        }

        // An MPX file without field names (record 60): its fields take the names of the provider's string
        // file, which the host loads as it registers the program's plug-ins, and a field mapped by name
        // is read from its own column.
        [Fact]
        public void MpxImportOfAFileWithoutFieldNamesNamesThemFromTheProvidersStrings()
        {
            Application.Plugins.RegisterAll(typeof(TimelinerMPXDataSourceProvider).Assembly);
            string file = WriteTemp(".mpx",
                "MPX,Microsoft Project for Windows,4.0,ANSI\r\n" +
                "61,1,90,98,52,50\r\n" +
                "70,Excavate,1,101,1/3/2024 08:00,4/3/2024 08:00\r\n");
            var source = new TimelinerDataSource("MPX without names")
            {
                ProjectIdentifier = file,
                TaskPlannedStartField = new TimelinerDataSourceField("Start", "Start"),
            };

            new TimelinerMPXDataSourceProvider().ImportTasks(source);

            Assert.Equal(new[] { "Name", "ID", "Unique ID", "Early Start", "Start" }, source.AvailableFields.Select(f => f.Id));
            Assert.Equal(new DateTime(2024, 3, 4, 8, 0, 0), ImportedRoot("MPX without names").Children.Single().PlannedStartDate);
        }

        // A CSV file with a header row, its columns mapped to the task fields (dates in a format of the
        // user's), is valid and imports its rows as tasks; without the synchronization id mapped it is not.
        [Fact]
        public void CsvImportWithMappedColumnsAddsTheRowsAndNeedsTheSyncIdMapped()
        {
            string file = WriteTemp(".csv",
                "Code,Task,Begins,Ends,Material\r\n" +
                "A1,Excavate,2024-03-04 08:00,2024-03-06 17:00,1200.50\r\n" +
                "A2,\"Pour slab, east\",2024-03-07 08:00,2024-03-08 17:00,800\r\n" +
                "A3,Cure,2024-03-09 08:00,2024-03-15 17:00,\r\n");
            var source = new TimelinerDataSource("CSV site plan")
            {
                ProjectIdentifier = file,
                CsvUseRow1AsHeader = true,
                CsvInternalDisplayId = "0",
                CsvInternalTaskName = "1",
                CsvUseUserDateTimeFormat = true,
                CsvUserDateTimeFormat = "yyyy-MM-dd HH:mm",
                TaskPlannedStartField = new TimelinerDataSourceField("2", "Begins"),
                TaskPlannedEndField = new TimelinerDataSourceField("3", "Ends"),
                TaskMaterialCostField = new TimelinerDataSourceField("4", "Material"),
            };
            var provider = new TimelinerCsvImportProjectDataSourceProvider();

            Assert.False(provider.ValidateSettings(source).Success);

            source.TaskSynchronizationIdField = new TimelinerDataSourceField("0", "Code");
            Assert.True(provider.ValidateSettings(source).Success);
            provider.ImportTasks(source);

            var tasks = ImportedRoot("CSV site plan").Children;
            Assert.Equal(new[] { "Excavate", "Pour slab, east", "Cure" }, tasks.Select(t => t.DisplayName));
            Assert.Equal(new[] { "A1", "A2", "A3" }, tasks.Select(t => t.SynchronizationId));
            Assert.Equal(new DateTime(2024, 3, 7, 8, 0, 0), tasks[1].PlannedStartDate);
            Assert.Equal(new DateTime(2024, 3, 15, 17, 0, 0), tasks[2].PlannedEndDate);
            Assert.Equal(1200.5, tasks[0].MaterialCost);
            Assert.Null(tasks[2].MaterialCost);
        }

        // A CSV file with a header row and a single task row is valid: it is not taken as empty.
        [Fact]
        public void CsvFileWithHeaderAndOneTaskRowIsValid()
        {
            string file = WriteTemp(".csv", "Code,Task\r\nA1,Excavate\r\n");
            var source = new TimelinerDataSource("CSV one row")
            {
                ProjectIdentifier = file,
                CsvUseRow1AsHeader = true,
                CsvInternalTaskName = "1",
                TaskSynchronizationIdField = new TimelinerDataSourceField("0", "Code"),
            };

            Assert.True(new TimelinerCsvImportProjectDataSourceProvider().ValidateSettings(source).Success);
        }

        // The export writes the task tree as MS Project XML: after the hidden root task, the tasks in
        // outline order with their WBS / outline numbers and levels, summary flags, UIDs (from numeric
        // synchronization ids, else free numbers) and, with durations fixed, 8 hours per planned day.
        [Fact]
        public void MsProjectXmlExportWritesTheTaskTreeWithOutlineNumbersAndDurations()
        {
            var timeliner = Application.MainDocument.GetTimeliner();
            timeliner.TasksClear();
            var structure = new TimelinerTask { DisplayName = "Structure" };
            structure.Children.Add(new TimelinerTask { DisplayName = "Foundations", SynchronizationId = "11", PlannedStartDate = new DateTime(2024, 3, 4, 8, 0, 0), PlannedEndDate = new DateTime(2024, 3, 6, 17, 0, 0) });
            structure.Children.Add(new TimelinerTask { DisplayName = "Walls", SynchronizationId = "12", PlannedStartDate = new DateTime(2024, 3, 7, 8, 0, 0), PlannedEndDate = new DateTime(2024, 3, 11, 17, 0, 0) });
            timeliner.TaskAddCopy(structure);
            timeliner.TaskAddCopy(new TimelinerTask { DisplayName = "Fit out", SynchronizationId = "x", PlannedStartDate = new DateTime(2024, 3, 12, 8, 0, 0), PlannedEndDate = new DateTime(2024, 3, 12, 17, 0, 0) });
            new MSProjectXmlExportPlugin_Options().OnLoaded();
            PelvoTor.clr.LcUOption.SetBoolean("tools.lctimeliner.export.xml.fix_duration", true);
            string file = Path.Combine(Path.GetTempPath(), "tlt_" + Guid.NewGuid().ToString("N") + ".xml");

            int result;
            using (FileCommandsTests.AnswerFileDialog(file))
                result = new MSProjectXmlExportPlugin().Execute();

            Assert.Equal(1, result);
            XNamespace ns = "http://schemas.microsoft.com/project";
            var tasks = XDocument.Load(file).Root.Element(ns + "Tasks").Elements(ns + "Task").ToList();
            Func<XElement, string, string> field = (task, name) => (string)task.Element(ns + name);
            Assert.Equal(new[] { null, "Structure", "Foundations", "Walls", "Fit out" }, tasks.Select(t => field(t, "Name")));
            Assert.Equal(new[] { "0", "1", "1.1", "1.2", "2" }, tasks.Select(t => field(t, "WBS")));
            Assert.Equal(new[] { "0", "1", "1.1", "1.2", "2" }, tasks.Select(t => field(t, "OutlineNumber")));
            Assert.Equal(new[] { "0", "1", "2", "2", "1" }, tasks.Select(t => field(t, "OutlineLevel")));
            Assert.Equal(new[] { "1", "1", "0", "0", "0" }, tasks.Select(t => field(t, "Summary")));
            Assert.Equal(new[] { "0", "1", "11", "12", "2" }, tasks.Select(t => field(t, "UID")));
            Assert.Equal(new[] { "PT16H0M0S", "PT32H0M0S", "PT0H0M0S" }, tasks.Skip(2).Select(t => field(t, "Duration")));
            Assert.Equal("2024-03-04T08:00:00", field(tasks[2], "Start"));
        }

        // A file that another program holds open (here a stream that shares nothing) is not written: the export
        // says so in a message instead of failing out of the command.
        [Fact]
        public void MsProjectXmlExportToAFileInUseSaysItCouldNotBeWritten()
        {
            Application.Plugins.RegisterAll(typeof(MSProjectXmlExportPlugin).Assembly);  // the exporter's strings
            var timeliner = Application.MainDocument.GetTimeliner();
            timeliner.TasksClear();
            timeliner.TaskAddCopy(new TimelinerTask { DisplayName = "Dig", PlannedStartDate = new DateTime(2024, 3, 4), PlannedEndDate = new DateTime(2024, 3, 8) });
            string file = WriteTemp(".xml", "in use");
            int messages = 0;
            CancelEventHandler silence = (s, e) => { messages++; e.Cancel = true; };
            NWMessageBox.PreMessageBox += silence;
            // The save dialog asks whether to replace the existing file: OK.
            var replace = new System.Windows.Forms.Timer { Interval = 300 };
            replace.Tick += (s, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>()
                .LastOrDefault(f => f.GetType().DeclaringType == typeof(System.Windows.Forms.MessageBox))?.AcceptButton.PerformClick();
            try
            {
                using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                using (replace)
                using (FileCommandsTests.AnswerFileDialog(file))
                {
                    replace.Start();
                    new MSProjectXmlExportPlugin().Execute();
                }
                Assert.Equal(1, messages);
            }
            finally
            {
                NWMessageBox.PreMessageBox -= silence;
                timeliner.TasksClear();
                File.Delete(file);
            }
        }
    
        // The TimeLiner pane's simulate tab (always made) registers with the simulation player, so a simulation time
        // shows each task's progress from its planned dates.
        [Fact]
        public void SimulateTabShowsEachTasksProgressAtTheSimulationTime()
        {
            var timeliner = Application.MainDocument.GetTimeliner();
            timeliner.TasksClear();
            timeliner.TaskAddCopy(new TimelinerTask { DisplayName = "Dig", PlannedStartDate = new DateTime(2024, 3, 4), PlannedEndDate = new DateTime(2024, 3, 8) });
            timeliner.TaskAddCopy(new TimelinerTask { DisplayName = "Pour", PlannedStartDate = new DateTime(2024, 3, 5), PlannedEndDate = new DateTime(2024, 3, 7) });
            new TimelinerDockPanePlugin();  // the pane (behind its licence) makes the tabs' view model
            var tabs = new TabsWindowVM();
            var simulate = tabs.Tabs.OfType<SimulateTabVM>().Single();
            DateTime before = simulate.SimulationTime;
            try
            {
                simulate.SimulationTime = new DateTime(2024, 3, 6);
                Assert.Equal(new[] { "50%", "50%" }, simulate.Gantt.Model.Activities.Cast<GanttChartActivity>().Select(a => a.SimulationProgress));
                simulate.SimulationTime = new DateTime(2024, 3, 5, 12, 0, 0);
                Assert.Equal(new[] { "37.5%", "25%" }, simulate.Gantt.Model.Activities.Cast<GanttChartActivity>().Select(a => a.SimulationProgress));
            }
            finally
            {
                simulate.SimulationTime = before;
                tabs.Dispose();
                timeliner.TasksClear();
            }
        }

        // The CSV export is offered and writes the document's tasks (a header row, then a row a task) in a form the
        // CSV import reads back: names with commas, ids, dates and costs.
        [Fact]
        public void CsvExportWritesTheTasksSoTheCsvImportReadsThemBack()
        {
            var timeliner = Application.MainDocument.GetTimeliner();
            timeliner.TasksClear();
            timeliner.TaskAddCopy(new TimelinerTask { DisplayName = "Pour slab, east", SynchronizationId = "A2", PlannedStartDate = new DateTime(2024, 3, 7, 8, 0, 0), PlannedEndDate = new DateTime(2024, 3, 8, 17, 0, 0), MaterialCost = 800.25 });
            string file = Path.Combine(Path.GetTempPath(), "tlt_" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                Assert.True(new CSVExportPlugin().CanExecute().IsEnabled);
                // Execute asks for the file through WPF's save dialog (not under Mono), then exports the document's state.
                Assert.Equal(Autodesk.Pelvotor.Api.Interop.LcOpPluginExportStatus.eExportSucceeded,
                    Autodesk.Pelvotor.Api.Interop.LcTlCsvExportSWIG.Export((PelvoTor.clr.LcOpState)Application.MainDocument.State, file));
                var source = new TimelinerDataSource("CSV export")
                {
                    ProjectIdentifier = file, CsvUseRow1AsHeader = true, CsvInternalTaskName = "1",
                    TaskSynchronizationIdField = new TimelinerDataSourceField("2", "Synchronization Id"),
                    TaskPlannedEndField = new TimelinerDataSourceField("5", "Planned End"),
                    TaskMaterialCostField = new TimelinerDataSourceField("8", "Material Cost"),
                };
                new TimelinerCsvImportProjectDataSourceProvider().ImportTasks(source);

                var task = ImportedRoot("CSV export").Children.Single();
                Assert.Equal("Pour slab, east", task.DisplayName);
                Assert.Equal("A2", task.SynchronizationId);
                Assert.Equal(new DateTime(2024, 3, 8, 17, 0, 0), task.PlannedEndDate);
                Assert.Equal(800.25, task.MaterialCost);
            }
            finally
            {
                timeliner.TasksClear();
                File.Delete(file);
            }
        }

        // The tasks tab (its plug-in made behind the licence check, the program's plug-ins registered): a
        // task added is named, and the tab and the Gantt's columns have their headers.
        [Fact]
        public void TasksTabNamesANewTaskAndHeadsTheTabAndColumns()
        {
            Application.Plugins.RegisterAll(typeof(TimelinerDockPanePlugin).Assembly);
            new TimelinerDockPanePlugin();
            var columns = new ColumnSets();
            var tab = new TasksTabVM(new GanttChartModel(), columns);
            var timeliner = Application.MainDocument.GetTimeliner();

            tab.AddTask.Execute(null);

            Assert.Equal("New Task", timeliner.Tasks.Last().DisplayName);
            timeliner.TaskRemoveAt(timeliner.TasksRoot, timeliner.Tasks.Count - 1);
            Assert.Equal("Tasks", tab.Header);
            Assert.Equal(new[] { "Active", "Name" }, columns.Full.Order.Take(2).Select(c => c.Name));
        }
    }
}
