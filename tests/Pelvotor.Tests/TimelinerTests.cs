using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Timeliner;
using Autodesk.Pelvotor.Timeliner.MSProjectXML;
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
    }
}
