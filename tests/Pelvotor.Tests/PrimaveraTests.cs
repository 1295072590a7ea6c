using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Timeliner.PrimaveraP6;
using P6Server;
using Xunit;
using WinForms = System.Windows.Forms;

namespace Pelvotor.Tests
{
    /// <summary>
    /// Primavera P6 (009): the V8.2 web-services data source, as TimeLiner lists it (a COM plug-in by ProgId),
    /// against the local P6 server stand-in: its dialogs (login, database, project) are answered as a user would.
    /// </summary>
    public class PrimaveraTests
    {
        private const string ProviderId = "NWTLP6WebServices82_NW23.TimelinerImpl.Pelvotor";

        private static LocalP6Server StartServer(out int port)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new LocalP6Server(port, "planner", "secret");
            server.Add("DatabaseInstance", new { DatabaseInstanceId = 1, DatabaseName = "PMDB", DatabaseType = "SQL", DatabaseUrl = "local", DatabaseEncoding = "UTF-8" });
            server.Add("Project", new { ObjectId = 12, Id = "TWR", Name = "Tower", GUID = "p-tower" });
            server.Add("WBS", new { ObjectId = 21, ProjectObjectId = 12, ParentObjectId = 12, Name = "Substructure" });
            server.Add("WBS", new { ObjectId = 22, ProjectObjectId = 12, ParentObjectId = 12, Name = "Frame" });
            server.Add("Activity", new { ObjectId = 101, ProjectObjectId = 12, WBSObjectId = 21, Id = "A100", GUID = "g-101", Name = "Excavate",
                EarlyStartDate = new DateTime(2024, 3, 4, 8, 0, 0), EarlyFinishDate = new DateTime(2024, 3, 6, 17, 0, 0) });
            server.Add("Activity", new { ObjectId = 102, ProjectObjectId = 12, WBSObjectId = 22, Id = "A200", GUID = "g-102", Name = "Erect steel",
                EarlyStartDate = new DateTime(2024, 3, 7, 8, 0, 0), EarlyFinishDate = new DateTime(2024, 3, 20, 17, 0, 0) });
            server.Add("UDFType", new { ObjectId = 7, SubjectArea = "TASK", Title = "Crew", DataType = "Text" });
            server.Add("UDFValue", new { ForeignObjectId = 101, ProjectObjectId = 12, UDFTypeObjectId = 7, Text = "Diggers" });
            return server;
        }

        /// <summary>Answers the data source's dialogs: the login with the server, port, user and password given, the lists
        /// with their preselected row; any other window (a message) is closed and its text kept.</summary>
        private static WinForms.Timer AnswerDialogs(int port, string password, List<string> messages)
        {
            var answered = new HashSet<WinForms.Form>();
            var waiting = new Dictionary<WinForms.Form, DateTime>();
            var timer = new WinForms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (WinForms.Form form in WinForms.Application.OpenForms.Cast<WinForms.Form>().ToList())
                {
                    // A wait that never ends (a call whose answer never came) is cancelled, so the test fails, not hangs.
                    if (form is PleaseWaitDlg && form.Visible && !waiting.ContainsKey(form))
                        waiting[form] = DateTime.Now;
                    if (form is PleaseWaitDlg && form.Visible && DateTime.Now - waiting[form] > TimeSpan.FromSeconds(30))
                        form.DialogResult = WinForms.DialogResult.Cancel;
                    if (!form.Visible || form is PleaseWaitDlg || !answered.Add(form))
                        continue;
                    if (form is LoginDialog)
                    {
                        Field<WinForms.TextBox>(form, "m_tbServer").Text = "127.0.0.1";
                        Field<WinForms.NumericUpDown>(form, "m_spinPort").Value = port;
                        Field<WinForms.TextBox>(form, "m_tbUsername").Text = "planner";
                        Field<WinForms.TextBox>(form, "m_tbPassword").Text = password;
                    }
                    else if (!(form is DataBaseListDlg) && !(form is ProjectListDlg))
                    {
                        messages.Add(form.Text);
                    }
                    form.DialogResult = WinForms.DialogResult.OK;
                }
            };
            timer.Start();
            return timer;
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static TimelinerDataSourceProvider LoadProvider()
        {
            ProjectProviderPrimaveraP6.PreviousConnection = null;
            Application.Plugins.RegisterAll(typeof(ProxyPrimaveraP6WS82Impl).Assembly);
            return (TimelinerDataSourceProvider)Application.Plugins.FindPlugin(ProviderId).LoadPlugin();
        }

        // Adding the P6 data source logs in, lists the project, and the import brings the WBS and the activities in
        // as TimeLiner tasks: names, early dates as planned dates, the activity GUID as synchronization id, and a
        // custom (UDF) field's value in the user field it is mapped to.
        [Fact]
        public void P6DataSourceLogsInListsTheProjectAndImportsWbsActivitiesAndUdfValues()
        {
            int port;
            var messages = new List<string>();
            using (var server = StartServer(out port))
            {
                var provider = LoadProvider();
                var timer = AnswerDialogs(port, "secret", messages);
                try
                {
                    var source = provider.CreateDataSource("P6 tower");
                    Assert.NotNull(source);
                    Assert.StartsWith("PrimaveraP6WS:127.0.0.1:" + port + ":False:p-tower:12:1", source.ProjectIdentifier);
                    Assert.Equal("EarlyStartDate", source.TaskPlannedStartField.Id);
                    source.SetUserFieldByIndex(0, source.AvailableFields.Single(f => f.Id == "7"));

                    provider.ImportTasks(source);
                }
                finally
                {
                    timer.Stop();
                }
                Assert.Empty(messages);
                Assert.Equal(new[] { "ReadDatabaseInstances", "Login", "ReadProjects", "ReadUDFTypes", "ReadWBS", "ReadActivities", "ReadUDFValues" }, server.Calls);

                var root = Application.MainDocument.GetTimeliner().Tasks.Single(t => t.DataSourceName == "P6 tower");
                Assert.Equal(new[] { "Substructure", "Frame" }, root.Children.Select(t => t.DisplayName));
                var excavate = root.Children[0].Children.Single();
                Assert.Equal("Excavate", excavate.DisplayName);
                Assert.Equal("ACTg-101", excavate.SynchronizationId);
                Assert.Equal(new DateTime(2024, 3, 4, 8, 0, 0), excavate.PlannedStartDate);
                Assert.Equal(new DateTime(2024, 3, 6, 17, 0, 0), excavate.PlannedEndDate);
                Assert.Equal("Diggers", excavate.User1);
                Assert.Equal("Erect steel", root.Children[1].Children.Single().DisplayName);
            }
        }

        // A wrong password is refused: the login comes back false, the selection ends there (no project is read and
        // no data source is made).
        [Fact]
        public void P6LoginWithAWrongPasswordIsRefused()
        {
            int port;
            var messages = new List<string>();
            using (var server = StartServer(out port))
            {
                var provider = LoadProvider();
                var timer = AnswerDialogs(port, "guess", messages);
                try
                {
                    Assert.Null(provider.CreateDataSource("P6 refused"));
                }
                finally
                {
                    timer.Stop();
                }
                Assert.Equal(new[] { "ReadDatabaseInstances", "Login" }, server.Calls);
                Assert.Null(ProjectProviderPrimaveraP6.PreviousConnection);
            }
        }
    }
}
