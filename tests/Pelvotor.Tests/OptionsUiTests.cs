using System;
using System.IO;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Roamer;
using Xunit;

namespace Pelvotor.Tests
{
    using PelvoTor.clr;
    using global::Pelvotor.Options.UI;

    /// <summary>
    /// 031's options editor and 035's property name sets. The editor's own page view models hang
    /// off OptionsRootVM, whose change deduplication needs WPF's dispatcher (not under Mono); the
    /// export tree beside it runs without WPF types.
    /// </summary>
    public class OptionsUiTests
    {
        // The options editor's export tree: ticking the middle option of a set exports that option
        // alone (the unticked ones before and after it are stripped); imported back into the live
        // options, it restores that option's value and leaves the others as they are.
        [Fact]
        public void OptionsTickedInTheExportTreeAreExportedAndImportedBack()
        {
            var set = new LcUExOptionSet();
            set.DefineFloat("scale", 1.5);
            set.DefineInt32("count", 5);
            set.DefineBoolean("flag", true);
            LcUOption.DefineSet("optionsuitests.export", set);

            var root = new OptionsExportRootVM { Profile = LcUOptionSet.Profile.ePROFILE_NORMAL };
            OptionsExportVM page = root.Children.Single(c => c.Name == "optionsuitests").Children.Single(c => c.Name == "export");
            page.Children.Single(c => c.Name == "count").IsChecked = true;
            Assert.Null(page.IsChecked);
            Assert.True(root.SomeSelected);

            string file = Path.Combine(Path.GetTempPath(), "optionsuitests-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                Assert.True(LcOpRegistry.SaveXMLOptions(root.SelectionToSet(), file));

                LcUOption.SetInt32("optionsuitests.export.count", 9);
                LcUOption.SetFloat("optionsuitests.export.scale", 2.5);
                LcUOption.SetBoolean("optionsuitests.export.flag", false);

                LcUOptionSet imported = LcOpRegistry.LoadXMLOptions(file);
                using (var option_lock = new LcUOptionLock())
                    LcUOption.GetRoot(option_lock).SetValues(imported);
            }
            finally
            {
                File.Delete(file);
            }

            Assert.Equal(5, LcUOption.GetInt32("optionsuitests.export.count"));
            Assert.False(LcUOption.GetBoolean("optionsuitests.export.flag"));
            Assert.Equal(2.5, LcUOption.GetFloat("optionsuitests.export.scale"));
        }
    }

    /// <summary>035: property name sets kept as files in the user's data directory.</summary>
    [Collection("PELVOTOR_USER_DATA_DIR")]
    public class PropertyNameSetTests
    {
        // A set added to the store is saved; the store loaded afresh reads it back from its file.
        [Fact]
        public void APropertyNameSetAddedToTheStoreIsReadBackFromItsFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pelvotor-propsets-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", dir);
            try
            {
                PropertyNameSetStore.Terminate();
                var set = new PropertyNameSet("Walls / fire");
                set.ExplicitProperties.Add(new PropertyName(new NamedConstant("LcOaNode", "Item"), new NamedConstant("LcOaSceneBaseUserName", "Name")));
                set.ImplicitCategories.Add(new NamedConstant("LcRevitData_Element", "Element"));
                PropertyNameSetStore.Instance.Add(set);

                Assert.Equal(Path.Combine(dir, "PropertySets", "Walls _ fire.xml"), set.Filename);
                PropertyNameSetStore.Terminate();

                PropertyNameSet read = Assert.Single(PropertyNameSetStore.Instance.NamedSets);
                Assert.Equal("Walls / fire", read.Name);
                Assert.False(read.IsReadOnly);
                Assert.True(read.FilterContainsProperty(new NamedConstant("LcOaNode", "Item"), new NamedConstant("LcOaSceneBaseUserName", "Name")));
                Assert.True(read.FilterContainsProperty(new NamedConstant("LcRevitData_Element", "Element"), new NamedConstant("Id", "Id")));
                Assert.False(read.FilterContainsProperty(new NamedConstant("LcOaNode", "Item"), new NamedConstant("LcOaNodeLayer", "Layer")));
            }
            finally
            {
                PropertyNameSetStore.Terminate();
                Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", null);
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
        }
    }
}
