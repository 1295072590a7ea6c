using System;
using System.IO;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Gui.Roamer.AutoRecover;
using Xunit;

namespace Pelvotor.Tests
{
    public class RoamerPanelsTests
    {
        // Runs the test with the main window up (the auto-recover control asks it whether a dialog
        // is up) and an edited document of one model (no file of its own yet), in a folder of its own.
        private static void WithEditedDocument(Action<string, AutoRecoverControlImpl> test)
        {
            string dir = Path.Combine(Path.GetTempPath(), "pelvotor-autorecover-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", dir);
            string model = Path.Combine(dir, "house.nwd");
            File.WriteAllText(model, "house model");
            // The program's main document (the window's document control makes it so on first use).
            Document document = Autodesk.Pelvotor.Gui.Common.NWDocument.DocumentControl.Document;
            MainWindow window = null;
            try
            {
                Assert.True(document.TryAppendFiles(new[] { model }));
                MainWindow.StartUp();
                window = new MainWindow();
                window.Show();
                // The window's own auto-recover control, which it makes as it shows.
                var control = (AutoRecoverControlImpl)typeof(MainWindow)
                    .GetField("m_auto_recover", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(window);
                test(Path.Combine(dir, "AutoSave"), control);
            }
            finally
            {
                window?.Close();
                document.Clear();
                Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", null);
                Directory.Delete(dir, true);
            }
        }

        // When its timer runs, the control backs the edited document up in the auto-save folder,
        // under the document's suggested name.
        [Fact]
        public void AutoRecoverBacksUpTheEditedDocumentOnItsTimer()
        {
            WithEditedDocument((folder, control) =>
            {
                control.OnTimer();
                string backup = Path.Combine(folder, "house.Autosave0.nwf");
                Assert.True(File.Exists(backup));
                Assert.Equal("house model", File.ReadAllText(backup));
            });
        }

        // The auto-save folder set through the options (the global path the options editor writes)
        // is the one the control backs the document up in.
        [Fact]
        public void AutoRecoverBacksUpInTheFolderSetInTheOptions()
        {
            WithEditedDocument((folder, control) =>
            {
                string chosen = Path.Combine(Path.GetDirectoryName(folder), "Backups");
                Directory.CreateDirectory(chosen);
                PelvoTor.clr.LcUOption.SetWideString("general.autosave.folder_opts.folder", chosen);

                control.OnTimer();

                Assert.True(File.Exists(Path.Combine(chosen, "house.Autosave0.nwf")));
            });
        }

        // The options saved (as the options editor's OK saves them) are read back at the next start,
        // once the window has defined its own: here the auto-save interval.
        [Fact]
        public void OptionsSavedAreReadBackAtTheNextStart()
        {
            FileCommandsTests.WithMainWindow((first, dir) =>
            {
                PelvoTor.clr.LcUOption.SetInt32("general.autosave.frequency.minutes", 2);
                PelvoTor.clr.LcOpRegistry.SaveGlobalOptions();
                first.Close();

                var next = new MainWindow();
                next.Show();
                try
                {
                    Assert.Equal(2, PelvoTor.clr.LcUOption.GetInt32("general.autosave.frequency.minutes"));
                }
                finally
                {
                    next.Close();
                }
            });
        }

        // The properties panel lists the item's own categories, then a user data tab added to it;
        // a property added to that tab is kept by the document and listed on the next read.
        [Fact]
        public void PropertiesPanelListsAnItemsCategoriesAndItsUserData()
        {
            var item = new ModelItem("Wall");
            var category = new PropertyCategory("LcOaNode", "Item");
            category.Properties.Add(new DataProperty("LcOaNodeName", "Name", VariantData.FromDisplayString("Wall")));
            item.PropertyCategories.Add(category);
            var tab = new Autodesk.Pelvotor.Api.Interop.LcOaPropOverrideCategory();
            tab.SetUserName("Notes");
            Autodesk.Pelvotor.Api.Interop.LcOpPropertyOverrideElement.AppendCategory(Application.MainDocument.State, item, tab);
            using (var vm = new Autodesk.Pelvotor.Gui.Roamer.PropsPanel.PropertiesVM())
            {
                vm.SetItem(item);
                System.Linq.Enumerable.Last(vm.Categories).AddStringProperty("Checked by");
                vm.SetItem(item);

                var cats = System.Linq.Enumerable.ToList(vm.Categories);
                Assert.Equal(new[] { "Item", "Notes" }, cats.ConvertAll(c => c.DisplayName));
                Assert.Equal("Wall", Assert.Single(cats[0].Properties).ValueStr);
                Assert.Equal("Checked by", Assert.Single(cats[1].Properties).DisplayName);
            }
        }

        // With the categories sorted (the panel's default), an item with no category to show leaves
        // the panel without categories.
        [Fact]
        public void PropertiesPanelShowsNoCategoriesForAnItemWithoutAny()
        {
            Assert.True(Autodesk.Pelvotor.Gui.Roamer.PropsPanel.Settings.TheSettings.SortCategories);
            using (var vm = new Autodesk.Pelvotor.Gui.Roamer.PropsPanel.PropertiesVM())
            {
                vm.SetItem(new ModelItem("Empty"));

                Assert.Empty(vm.Categories);
            }
        }
    }
}
