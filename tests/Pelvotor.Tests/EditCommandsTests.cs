using System;
using System.IO;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Roamer.UI;
using Autodesk.Pelvotor.Roamer.UI.SelectionSets;
using Xunit;

// The Edit commands (021 EditCommands) and the screens they open (010 selection sets, override
// transform), on the stand-in document. The main window and the document are one per process. (The find
// items panel's view models take WPF's dispatcher when made, which Mono lacks: followed through the code.)

namespace Pelvotor.Tests
{
    public class EditCommandsTests
    {
        // Saving the current selection as a set (the selection sets pane's new set, added to the
        // document's sets as the pane adds it) keeps those items; the set is found again by its guid
        // and, as a selection source, selects them. (The pane's view model itself needs WPF's
        // dispatcher, which Mono lacks.)
        [Fact]
        public void SelectionSetSavedFromTheCurrentSelectionIsReadBack()
        {
            Document document = Application.MainDocument;
            var item = new ModelItem("door");
            document.CurrentSelection.CopyFrom(new ModelItemCollection { item });
            try
            {
                Assert.True(SelectionSetsPaneVM.CanSaveSelection());
                SelectionSet made = SelectionSetsPaneVM.MakeNewSavedSet(document.SelectionSets.RootItem);
                document.SelectionSets.AddCopy(made);

                var set = (SelectionSet)document.SelectionSets.ResolveGuid(made.Guid);
                Assert.False(set.HasSearch);
                Assert.Equal(new[] { item }, set.GetSelectedItems(document).ToArray());
                Assert.Equal(new[] { item }, document.SelectionSets.CreateSelectionSource(set).TryGetSelectedItems(document).ToArray());
            }
            finally
            {
                document.CurrentSelection.Clear();
            }
        }

        // The override transform dialog moves and turns the selected items that have a transform.
        [Fact]
        public void OverrideTransformIsAppliedToTheSelectedItem()
        {
            Document document = Application.MainDocument;
            var item = new ModelItem("pump") { Geometry = new ModelGeometry() };
            document.CurrentSelection.CopyFrom(new ModelItemCollection { item });
            try
            {
                var vm = new OverrideTransformDialogVM { TranslationX = 1, TranslationY = 2, TranslationZ = 3, RotationZ = 90 };
                vm.Apply();

                Assert.Equal(new[] { 1.0, 2.0, 3.0 }, new[] { item.Transform.Position.X, item.Transform.Position.Y, item.Transform.Position.Z });
                Assert.Equal(90.0, item.Transform.Rotation.Z);
            }
            finally
            {
                document.CurrentSelection.Clear();
            }
        }

        // An Edit command of the window's command file reaches EditCommands through the main window's
        // command system: unhiding the selection makes the hidden selected item visible.
        [Fact]
        public void EditCommandReachesEditCommandsThroughTheMainWindow()
        {
            const string id = "RoamerGUI_EDIT_Unhide_Selection";
            string dir = Path.Combine(Path.GetTempPath(), "pelvotor-edit-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", dir);
            var item = new ModelItem("wall");
            MainWindow window = null;
            Document document = null;
            try
            {
                MainWindow.StartUp();
                window = new MainWindow();
                window.Show();
                document = Application.MainDocument;
                document.Models.SetHidden(new[] { item }, true);
                document.CurrentSelection.CopyFrom(new ModelItemCollection { item });

                Assert.IsType<EditCommands>(((BaseCommand)CommandManager.FindCommand(id)).ExecuteHandler.Target);
                Assert.True(CommandManager.OnExecuteCommand(id));
                Assert.False(item.IsHidden);
            }
            finally
            {
                document?.CurrentSelection.Clear();
                window?.Close();
                Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", null);
                Directory.Delete(dir, true);
            }
        }
    }
}
