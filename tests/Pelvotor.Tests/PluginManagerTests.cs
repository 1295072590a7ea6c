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
        /// Records the locale, so the test can see that Initialise reached it through the adapter.
        /// </summary>
        public class SampleEventPlugin : PelvoTor.api.v0600.IEventPlugin
        {
            public string Locale;

            public void Initialise(string locale, string prefix) { Locale = locale; }
            public void AppInitialised() { }
            public void AppTerminating() { }
        }

        /// <summary>
        /// Carries the same attribute type that is passed to LoadPlugins, which is how the manager
        /// picks this factory.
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
            // An empty file: only its name matters. The assembly itself comes from the resolve
            // handler below.
            File.WriteAllBytes(Path.Combine(dir, "Sample.Tests.plugin.dll"), new byte[0]);
            // Compares case-sensitively with the lower-case name, so the manager's request must
            // arrive in lower case to be answered.
            ResolveEventHandler resolve = (sender, args) =>
                new AssemblyName(args.Name).Name == "sample.tests.plugin" ? typeof(SamplePluginFactory).Assembly : null;
            AppDomain.CurrentDomain.AssemblyResolve += resolve;
            // Set after the handler is attached; the finally block undoes both in reverse order.
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", dir);
            try
            {
                // One plug-in from one file and one factory.
                Assert.Equal(1, Manager.LoadPlugins(new RoamerPluginFactory()));

                Plugin plugin = Assert.Single(Manager.Plugins);
                // The v0600 event interface is wrapped in an adapter, and calls on the adapter are
                // passed through to the sample.
                var adapter = Assert.IsType<PelvoTor.core.utils.plugins.v0600.EventPluginAdapter>(plugin.PluginInterface);
                ((PelvoTor.api.v0600.IEventPlugin)adapter).Initialise("enu", plugin.AssemblyPrefix);
                Assert.Equal("enu", Assert.IsType<SampleEventPlugin>(adapter.PluginInterface).Locale);
                Assert.Equal("", plugin.DataDir);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", null);
                AppDomain.CurrentDomain.AssemblyResolve -= resolve;
                Directory.Delete(dir, true);
            }
        }
    }
}
