/*
 * Tests the plug-in manager and the adapters that present older v0000 plug-ins to the host.
 * SampleEventPlugin, made by SamplePluginFactory, is loaded from an empty "*.plugin.dll" file
 * whose name an AssemblyResolve handler maps to this test assembly. OlderSamplePlugin is wrapped
 * in v0000 adapters, either called directly or put in Manager.Plugins before the main window
 * starts. The tests share the static Manager.Plugins list, and the first and third tests set
 * PELVOTOR_USER_DATA_DIR and clear it in their finally blocks.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Pelvotor.Tests
{
    using PelvoTor.api;
    using PelvoTor.core.utils.plugins;

    // Sets PELVOTOR_USER_DATA_DIR: not in parallel with the other tests that set it.
    [Collection("PELVOTOR_USER_DATA_DIR")]
    public class PluginManagerTests
    {
        /// <summary>
        /// Initialise keeps the locale it is given, so a test can check that an adapter passed the
        /// call on; the other callbacks do nothing.
        /// </summary>
        public class SampleEventPlugin : PelvoTor.api.v0600.IEventPlugin
        {
            /// <summary>
            /// Null until Initialise is called.
            /// </summary>
            public string Locale;

            public void Initialise(string locale, string prefix) { Locale = locale; }
            public void AppInitialised() { }
            public void AppTerminating() { }
        }

        // An older (v0000) plug-in: one command, enabled and toggled through the command the host hands it.
        public class OlderSamplePlugin : PelvoTor.api.v0000.ICommandHandlerPlugin, PelvoTor.api.v0000.IMultiCommandHandlerPlugin, PelvoTor.api.v0000.ICommandLayoutPlugin
        {
            /// <summary>
            /// OnCmd flips this flag, and both OnCmd and OnUpdateCmd copy it into the command's On
            /// state.
            /// </summary>
            public bool IsOn;

            string PelvoTor.api.v0000.ICommandHandlerPlugin.CmdId { get { return "OlderSample_Toggle"; } }
            string PelvoTor.api.v0000.ICommandHandlerPlugin.InitialText { get { return "Toggle"; } }
            string PelvoTor.api.v0000.ICommandHandlerPlugin.InitialStatusText { get { return "Toggle"; } }
            /// <summary>
            /// Starting from false, one call sets IsOn and cmd.On to true.
            /// </summary>
            public void OnCmd(PelvoTor.api.v0000.IGUICommand cmd) { IsOn = !IsOn; cmd.On = IsOn; }
            public void OnUpdateCmd(PelvoTor.api.v0000.IGUICommand cmd) { cmd.Enabled = true; cmd.On = IsOn; }
            public void OnPopup(PelvoTor.api.v0000.IGUICommand cmd) { }
            public void OnPopupClosed(PelvoTor.api.v0000.IGUICommand cmd) { }

            /// <summary>
            /// Handles accepts only "OlderSample_Toggle"; the multi-command overloads below ignore
            /// the id they get and forward to the single-command methods.
            /// </summary>
            public bool Handles(string CmdId) { return CmdId == "OlderSample_Toggle"; }
            public void OnCmd(string CmdId, PelvoTor.api.v0000.IGUICommand cmd) { OnCmd(cmd); }
            public void OnUpdateCmd(string CmdId, PelvoTor.api.v0000.IGUICommand cmd) { OnUpdateCmd(cmd); }
            public void OnPopup(string CmdId, PelvoTor.api.v0000.IGUICommand cmd) { }
            public void OnPopupClosed(string CmdId, PelvoTor.api.v0000.IGUICommand cmd) { }
            public string InitialText(string CmdId) { return "Toggle"; }
            public string InitialStatusText(string CmdId) { return "Toggle"; }

            /// <summary>
            /// The third test writes this file into the data directory; the one command's id and
            /// category match the Command and Category IDs in that file.
            /// </summary>
            public string LayoutFile { get { return "OlderSampleCommands.xml"; } }
            public string HelpFile { get { return null; } }
            public int CmdCount { get { return 1; } }
            public string CmdId(int ndx) { return "OlderSample_Toggle"; }
            public string ParentCmdId(int ndx) { return null; }
            public string Category(int ndx) { return "OlderSample_Category"; }
            public string HelpID(int ndx) { return null; }
        }

        /// <summary>
        /// The attribute marks the class for loading through RoamerPluginFactory; CreatePlugins
        /// ignores its argument and returns one new SampleEventPlugin on each call.
        /// </summary>
        [RoamerPluginFactory]
        public class SamplePluginFactory : IPluginFactory
        {
            public System.Collections.Generic.IList<object> CreatePlugins(Attribute attribLoading)
            {
                return new object[] { new SampleEventPlugin() };
            }
        }

        // The manager loads the "*.plugin.dll" files of the resource directories by assembly name;
        // the sample plug-in file's name resolves to this test assembly.
        [Fact]
        public void TheManagerLoadsTheFactoriesOfAPluginFileInTheResourceDirectories()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pelvotor-plugins-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The file is empty because only its name is used; the resolve handler below supplies
            // the assembly.
            File.WriteAllBytes(Path.Combine(dir, "Sample.Tests.plugin.dll"), new byte[0]);
            // The handler compares the requested name with the lowercase form of the file's name
            // and returns this test assembly for it, or null for any other name.
            ResolveEventHandler resolve = (sender, args) =>
                new AssemblyName(args.Name).Name == "sample.tests.plugin" ? typeof(SamplePluginFactory).Assembly : null;
            AppDomain.CurrentDomain.AssemblyResolve += resolve;
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", dir);
            try
            {
                // The count is 1: one file, one factory, one plug-in created.
                Assert.Equal(1, Manager.LoadPlugins(new RoamerPluginFactory()));

                Plugin plugin = Assert.Single(Manager.Plugins);
                // The v0600 event plug-in comes back wrapped in an EventPluginAdapter; calling
                // Initialise through the adapter should reach the sample, which then records
                // "enu".
                var adapter = Assert.IsType<PelvoTor.core.utils.plugins.v0600.EventPluginAdapter>(plugin.PluginInterface);
                ((PelvoTor.api.v0600.IEventPlugin)adapter).Initialise("enu", plugin.AssemblyPrefix);
                Assert.Equal("enu", Assert.IsType<SampleEventPlugin>(adapter.PluginInterface).Locale);
                Assert.Equal("", plugin.DataDir);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", null);
                // The handler is removed so that later assembly loads in this process are not sent
                // to the test assembly.
                AppDomain.CurrentDomain.AssemblyResolve -= resolve;
                Directory.Delete(dir, true);
            }
        }

        // An older single-command plug-in asked to update its command sets the command's state.
        [Fact]
        public void OlderCommandPluginSetsTheStateOfTheCommandItIsAskedToUpdate()
        {
            var command = new Autodesk.Pelvotor.Gui.Command.ToggleCommand("OlderSample_Toggle");
            var older = new OlderSamplePlugin { IsOn = true };
            // The adapter presents the v0000 plug-in through the v0600 interface that the host
            // calls.
            PelvoTor.api.v0600.ICommandHandlerPlugin adapter = new PelvoTor.core.utils.plugins.v0000.CommandHandlerPluginAdapter(older);

            // With IsOn true, OnUpdateCmd sets Enabled to true and On to true.
            adapter.OnUpdateCmd(command);

            Assert.True(command.Enabled);
            Assert.True(command.On);
        }

        // The window loads an older multi-command plug-in's layout; its command, run through the
        // window's command system, is enabled by the plug-in and reaches it, which turns it on.
        [Fact]
        public void OlderMultiCommandPluginsCommandRunsThroughTheMainWindow()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pelvotor-older-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "OlderSampleCommands.xml"),
                "<CommandDefinition><Category ID=\"OlderSample_Category\"><Command ID=\"OlderSample_Toggle\"><Toggle>true</Toggle></Command></Category></CommandDefinition>");
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", dir);
            var older = new OlderSamplePlugin();
            Assembly asm = typeof(OlderSamplePlugin).Assembly;
            // The list is cleared so that StartUp sees only this plug-in's two adapters; it is
            // cleared again in the finally block.
            Manager.Plugins.Clear();
            Manager.Plugins.Add(new Plugin(asm, new PelvoTor.core.utils.plugins.v0000.MultiCommandHandlerPluginAdapter(older), ""));
            Manager.Plugins.Add(new Plugin(asm, new PelvoTor.core.utils.plugins.v0000.CommandLayoutPluginAdapter(older), ""));
            Autodesk.Pelvotor.Gui.Roamer.MainWindow.StartUp();
            var window = new Autodesk.Pelvotor.Gui.Roamer.MainWindow();
            try
            {
                window.Show();
                // The window registers the plug-in's command under AnimatorDockPanePlugin.prefix
                // followed by the plug-in's own id.
                string id = Autodesk.Pelvotor.Animator.Plugin.AnimatorDockPanePlugin.prefix + "OlderSample_Toggle";

                // Running the command reaches OnCmd, which flips IsOn from false to true and turns
                // the window's toggle command on.
                Assert.True(Autodesk.Pelvotor.Gui.Command.CommandManager.OnExecuteCommand(id));
                Assert.True(older.IsOn);
                Assert.True(((Autodesk.Pelvotor.Gui.Command.ToggleCommand)Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(id)).On);
            }
            finally
            {
                window.Close();
                Manager.Plugins.Clear();
                Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", null);
                Directory.Delete(dir, true);
            }
        }
    }
}
