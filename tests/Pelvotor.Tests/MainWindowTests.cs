using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Roamer;
using Xunit;

// The main window, the plug-in manager and the plug-in host are one per process: these tests (and the
// other GUI tests) do not run side by side.

namespace Pelvotor.Tests
{
    [Plugin("MwtAddIn", "PelvotorTests", DisplayName = "Main window test add-in")]
    [AddInPlugin(AddInLocation.AddIn)]
    public class MwtAddIn : AddInPlugin
    {
        internal static int Runs;

        public override int Execute(params string[] parameters)
        {
            Runs++;
            return 0;
        }
    }

    [Plugin("MwtPane", "PelvotorTests", DisplayName = "Main window test pane")]
    [DockPanePlugin(200, 100)]
    public class MwtPane : DockPanePlugin
    {
        internal static Control Pane;

        public override Control CreateControlPane()
        {
            Pane = new Label { Text = "pane" };
            return Pane;
        }
    }

    public class MainWindowTests
    {
        // Main opens the main window (the start, then the window, run until it closes) and returns the
        // window's ErrorCode; the window keeps its dock layout for the next start.
        [Fact]
        public void MainRunsTheMainWindowUntilItIsClosed()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pelvotor-main-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", dir);
            MainWindow seen = null;
            bool visible = false;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                seen = MainWindow.GetInstance();
                visible = seen != null && seen.Visible;
                seen?.Close();
            };
            timer.Start();

            object code;
            try
            {
                code = typeof(MainWindow).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
                Assert.True(File.Exists(Path.Combine(dir, "LastSession.xml")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", null);
                Directory.Delete(dir, true);
            }

            Assert.True(visible);
            Assert.NotNull(seen.StatusBarControl);
            Assert.True(seen.IsDisposed);
            Assert.Equal(MainWindow.ErrorCode, code);
            Assert.Equal(0, code);
            Assert.Null(MainWindow.GetInstance());
        }

        // A command of the window's command file (Layout/RoamerCommands.xml) reaches its handler through the window's command
        // system and does its work on the document: sectioning on enables the clip planes. (The
        // sectioning handler is one the window adds behind a licence check, refused here: the test
        // adds it as the window does.)
        [Fact]
        public void CommandOfTheCommandFileReachesItsHandlerThroughTheMainWindow()
        {
            const string id = "RoamerGUI_OM_SECTION_MASTER_ENABLE";
            string dir = Path.Combine(Path.GetTempPath(), "pelvotor-commands-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", dir);
            Autodesk.Pelvotor.Api.Document document = Autodesk.Pelvotor.Api.Application.MainDocument;
            var model = new Autodesk.Pelvotor.Api.Model("x.nwd", new Autodesk.Pelvotor.Api.ModelItem("x"));
            document.Models.Add(model);
            MainWindow window = null;
            try
            {
                MainWindow.StartUp();
                window = new MainWindow();
                window.Show();
                Assert.NotNull(CommandManager.FindCommand(id));

                var handler = new SectionBarCommands();
                window.AddCommandHandler(handler);
                Assert.Same(handler, ((BaseCommand)CommandManager.FindCommand(id)).ExecuteHandler.Target);
                Assert.True(CommandManager.OnExecuteCommand(id));
                Assert.True(document.CurrentViewpoint.Value.ClipPlanes.Enabled);
            }
            finally
            {
                if (document.CurrentViewpoint.Value.ClipPlanes.Enabled)
                    CommandManager.OnExecuteCommand(id);
                window?.Close();
                document.Models.Remove(model);
                Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", null);
                Directory.Delete(dir, true);
            }
        }

        // Opening a model and appending another reach every watcher of the document's models: the
        // grids' watcher (whose ribbon update runs only where WPF is hosted) no longer throws, so the
        // saved viewpoints' watcher after it rebuilds its tree combo.
        [Fact]
        public void OpeningTwoModelsReachesTheWatchersAfterTheGrids()
        {
            string a = Path.GetTempFileName(), b = Path.GetTempFileName();
            Autodesk.Pelvotor.Api.Document document = Autodesk.Pelvotor.Api.Application.MainDocument;
            try
            {
                FileCommandsTests.WithMainWindow((window, dir) =>
                {
                    var combo = (TreeComboCommand)CommandManager.FindCommand("RoamerGUI_Viewpoints_TreeCombo");
                    object before = combo.TreeIterator;
                    Assert.True(document.TryOpenFile(a));
                    Assert.True(document.TryAppendFiles(new[] { b }));
                    Assert.Equal(new[] { a, b }, document.Models.Select(m => m.FileName));
                    Assert.NotSame(before, combo.TreeIterator);
                });
            }
            finally
            {
                document.Clear();
                File.Delete(a);
                File.Delete(b);
            }
        }

        // An add-in of the plug-in host is a command of the main window: running it runs the add-in.
        [Fact]
        public void AddInPluginRunsAsACommandOfTheMainWindow()
        {
            Autodesk.Pelvotor.Api.Application.Plugins.RegisterAll(typeof(MainWindowTests).Assembly);
            MainWindow.StartUp();
            var window = new MainWindow();
            window.Show();
            try
            {
                int runs = MwtAddIn.Runs;
                Assert.Equal("Main window test add-in", CommandManager.FindCommand("MwtAddIn.PelvotorTests").Text);
                Assert.True(CommandManager.OnExecuteCommand("MwtAddIn.PelvotorTests"));
                Assert.Equal(runs + 1, MwtAddIn.Runs);
            }
            finally
            {
                window.Close();
            }
        }

        // A dock pane plug-in has a dock window in the main window, which makes its pane when the
        // plug-in shows it, and closes when the plug-in hides it.
        [Fact]
        public void DockPanePluginShowsItsPaneInADockWindow()
        {
            Autodesk.Pelvotor.Api.Application.Plugins.RegisterAll(typeof(MainWindowTests).Assembly);
            MainWindow.StartUp();
            var window = new MainWindow();
            window.Show();
            try
            {
                var dock = window.PanelManager.Panels.OfType<Autodesk.Pelvotor.Gui.ToolkitWrappers.NWDockWindow>()
                    .Single(d => d.Text == "Main window test pane");
                var plugin = (MwtPane)Autodesk.Pelvotor.Api.Application.Plugins.FindPlugin("MwtPane.PelvotorTests").LoadPlugin();

                plugin.Visible = true;
                Assert.False(dock.Closed);
                Assert.NotNull(MwtPane.Pane);
                Assert.True(dock.Contains(MwtPane.Pane));

                plugin.Visible = false;
                Assert.True(dock.Closed);
            }
            finally
            {
                window.Close();
            }
        }

        // The start loads the older plug-in factories ([RoamerPluginFactory]) of the plug-in files in
        // the resource directories; a file names the assembly that holds the factories. (In an
        // application domain of its own: the plug-in manager loads once per domain.)
        [Fact]
        public void StartLoadsTheOlderPluginFactories()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pelvotor-start-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, typeof(MainWindowTests).Assembly.GetName().Name + ".plugin.dll"), new byte[0]);
            AppDomain domain = AppDomain.CreateDomain("start", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.SetData("dir", dir);
                domain.DoCallBack(StartInDomain);
                string[] plugins = (string[])domain.GetData("plugins");
                Assert.Contains(typeof(PluginManagerTests.SampleEventPlugin).FullName, plugins);
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
        }

        private static void StartInDomain()
        {
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", (string)AppDomain.CurrentDomain.GetData("dir"));
            try
            {
                MainWindow.StartUp();
            }
            finally
            {
                Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", null);
            }
            AppDomain.CurrentDomain.SetData("plugins", PelvoTor.core.utils.plugins.Manager.Plugins
                .Select(p => p.PluginInterface)
                .OfType<PelvoTor.core.utils.plugins.v0600.EventPluginAdapter>()
                .Select(a => a.PluginInterface.GetType().FullName).ToArray());
        }
    }
}
