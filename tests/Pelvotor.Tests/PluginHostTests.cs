using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Pelvotor.Tests
{
    /// <summary>
    /// The plug-in id is name and developer joined by a dot: "HostTestAddIn.PelvotorTests".
    /// </summary>
    [Plugin("HostTestAddIn", "PelvotorTests", DisplayName = "Host test add-in")]
    [AddInPlugin(AddInLocation.AddIn)]
    public class HostTestAddIn : AddInPlugin
    {
        /// <summary>
        /// Static, because the host makes the instance itself; the test reads the parameters from
        /// here afterwards.
        /// </summary>
        internal static string[] LastParameters;

        public override int Execute(params string[] parameters)
        {
            LastParameters = parameters;
            // A distinctive value, so the test can see ExecuteAddInPlugin pass it back.
            return 7;
        }
    }

    [Plugin("HostTestLicensedAddIn", "PelvotorTests")]
    [PluginLicense("TEST_KEY")]
    [AddInPlugin(AddInLocation.AddIn)]
    public class HostTestLicensedAddIn : AddInPlugin
    {
        /// <summary>
        /// Must stay false: the licence keeps this plug-in from loading.
        /// </summary>
        internal static bool Executed;

        public override int Execute(params string[] parameters)
        {
            Executed = true;
            return 0;
        }
    }

    public class PluginHostTests
    {
        [Fact]
        public void RegisteredAddInIsFoundByIdAndRun()
        {
            // Both tests register the same assembly, so a second registration in one run must not
            // fail.
            Application.Plugins.RegisterAll(typeof(PluginHostTests).Assembly);

            var record = Application.Plugins.FindPlugin("HostTestAddIn.PelvotorTests") as AddInPluginRecord;
            Assert.NotNull(record);
            Assert.Equal(7, Application.Plugins.ExecuteAddInPlugin("HostTestAddIn.PelvotorTests", "a", "b"));
            Assert.Equal(new[] { "a", "b" }, HostTestAddIn.LastParameters);
            // The loaded plug-in points back to the very record that was found.
            Assert.Same(record, record.LoadedPlugin.PluginRecord);
        }

        [Fact]
        public void LicensedPlugInKeepsItsRecordButIsNeverLoaded()
        {
            Application.Plugins.RegisterAll(typeof(PluginHostTests).Assembly);

            var record = Application.Plugins.FindPlugin("HostTestLicensedAddIn.PelvotorTests");
            Assert.NotNull(record);
            Assert.False(record.IsEnabled);
            // With the record disabled, no plug-in instance is made and running it by id throws.
            Assert.Null(record.TryLoadPlugin());
            Assert.Throws<InvalidOperationException>(() => Application.Plugins.ExecuteAddInPlugin("HostTestLicensedAddIn.PelvotorTests"));
            Assert.False(HostTestLicensedAddIn.Executed);
        }
    }
}
