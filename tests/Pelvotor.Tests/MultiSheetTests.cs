using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.MultiSheet.VM;
using Xunit;

namespace Pelvotor.Tests
{
    /// <summary>
    /// 030's sheet browser through its view model (MultiSheetVM, its rows SheetVM) on the stand-in main
    /// document: one sheet per model loaded. Each row (SheetVM) makes its thumbnail as a WPF BitmapImage
    /// (PresentationCore) when it is built, which Mono lacks: these run on .NET Framework only.
    /// </summary>
    [Collection("MainDocument")]
    public class MultiSheetTests
    {
        private const string NeedsWpf = "SheetVM needs PresentationCore (BitmapImage), which Mono lacks";

        // The sheet browser's view model, its document holding three models (sheets), the first current;
        // the insert-sheet and print commands it wraps are registered as the host would.
        private static MultiSheetVM Open(List<Model> models)
        {
            foreach (var id in new[] { "InsertSheetCommand.Pelvotor", "RoamerGUI_FILE_PRINT" })
                if (CommandManager.FindCommand(id) == null)
                    CommandManager.AddCommand("MultiSheetTests", new ToggleCommandDefinition(id));
            Document document = Application.MainDocument;
            foreach (var name in new[] { "a.nwd", "b.nwd", "c.nwd" })
            {
                var model = new Model(name, new ModelItem(name));
                models.Add(model);
                document.Models.Add(model);
            }
            var first = (SheetInfo)document.DocumentInfo.Children[document.DocumentInfo.Children.Count - 3];
            document.TrySetActiveSheet(first.Id);
            return new MultiSheetVM();
        }

        private static void Close(MultiSheetVM vm, List<Model> models)
        {
            vm.Dispose();
            foreach (var model in models)
                Application.MainDocument.Models.Remove(model);
        }

        // The list shows the document's sheets, the current one active and selected; a selected sheet
        // made active becomes the document's current sheet, and the list follows, as it follows a model
        // appended.
        [Fact(Skip = NeedsWpf)]
        public void SheetListFollowsTheDocumentAndSetActiveMakesTheSelectedSheetCurrent()
        {
            var models = new List<Model>();
            var vm = Open(models);
            try
            {
                DocumentInfo info = Application.MainDocument.DocumentInfo;
                var rows = vm.FileVM.SheetCollection.Skip(vm.FileVM.SheetCollection.Count - 3).ToList();
                Assert.Equal(info.Children.Cast<SheetInfo>().Select(s => s.Id), vm.FileVM.SheetCollection.Select(r => r.ID));
                Assert.True(rows[0].IsActive);
                Assert.Same(rows[0], vm.SingleSelectedSheet);

                rows[0].IsSelected = false;
                rows[2].IsSelected = true;
                vm.SetActiveCommand.Execute(null);

                Assert.Equal(rows[2].ID, info.CurrentSheetId);
                Assert.True(rows[2].IsActive);
                Assert.False(rows[0].IsActive);
                Assert.False(vm.SetActiveCommand.CanExecute(null));

                // A model appended to the document adds its sheet's row.
                var appended = new Model("d.nwd", new ModelItem("d.nwd"));
                models.Add(appended);
                Application.MainDocument.Models.Add(appended);
                Assert.Equal(info.Children.Cast<SheetInfo>().Last().Id, vm.FileVM.SheetCollection.Last().ID);
            }
            finally
            {
                Close(vm, models);
            }
        }

        // A sheet renamed in its row is renamed in the document, and the row shows the document's name.
        [Fact(Skip = NeedsWpf)]
        public void SheetRenamedThroughItsRowIsRenamedInTheDocument()
        {
            var models = new List<Model>();
            var vm = Open(models);
            try
            {
                SheetVM row = vm.FileVM.SheetCollection[vm.FileVM.SheetCollection.Count - 2];
                row.Name = "Level 2";

                Assert.Equal("Level 2", Application.MainDocument.DocumentInfo.FindSheet(row.ID).DisplayName);
                Assert.Equal("Level 2", row.Name);
            }
            finally
            {
                Close(vm, models);
            }
        }

        // The selected sheets are deleted from the document and the list; while the current sheet is
        // among the selected, delete is refused.
        [Fact(Skip = NeedsWpf)]
        public void SelectedSheetsAreDeletedButNeverTheCurrentOne()
        {
            var models = new List<Model>();
            var vm = Open(models);
            try
            {
                DocumentInfo info = Application.MainDocument.DocumentInfo;
                var rows = vm.FileVM.SheetCollection.Skip(vm.FileVM.SheetCollection.Count - 3).ToList();
                Assert.False(vm.DeleteCommand.CanExecute(null));

                rows[0].IsSelected = false;
                rows[1].IsSelected = true;
                rows[2].IsSelected = true;
                vm.DeleteCommand.Execute(null);

                Assert.Null(info.FindSheet(rows[1].ID));
                Assert.Null(info.FindSheet(rows[2].ID));
                Assert.Same(rows[0], vm.FileVM.SheetCollection.Last());
                Assert.Equal(info.Children.Count, vm.FileVM.SheetCollection.Count);
                Assert.Empty(vm.SheetSelection);
            }
            finally
            {
                Close(vm, models);
            }
        }
    }
}
