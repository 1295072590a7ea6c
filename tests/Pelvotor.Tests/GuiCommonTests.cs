using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.SavedItemsGrid;
using Autodesk.Pelvotor.Gui.Logic;
using Xunit;

namespace Pelvotor.Tests
{
    using PelvoTor.clr;

    /// <summary>
    /// Gui.Common (018): the saved-items grid over a tree of saved items (WinForms, runs under Xvfb).
    /// </summary>
    public class GuiCommonTests
    {
        // The grid shows one row per item, a folder's children below it; collapsing the folder
        // from the keyboard hides them.
        [Fact]
        public void SavedItemsGridShowsTheTreeAndCollapsesAFolder()
        {
            var root = new FolderItem { DisplayName = "root" };
            var folder = new FolderItem { DisplayName = "views" };
            folder.Children.Add(new FolderItem { DisplayName = "front" });
            folder.Children.Add(new FolderItem { DisplayName = "back" });
            root.Children.Add(folder);
            root.Children.Add(new FolderItem { DisplayName = "plan" });

            var grid = new Grid<SavedItem>();
            grid.Interface = new TreeSource(root);
            grid.Update();

            Assert.Equal(new[] { "views", "front", "back", "plan" }, RowNames(grid));

            grid.Selection = folder;
            grid.KeyPressed(Keys.Left);

            Assert.Equal(new[] { "views", "plan" }, RowNames(grid));
        }

        // Collapsing a folder above the selected row (a click on its expander stores the collapsed
        // state and rebuilds the grid) keeps the same item selected at its new row.
        [Fact]
        public void SavedItemsGridKeepsTheSelectedItemWhenAFolderAboveItCollapses()
        {
            var root = new FolderItem { DisplayName = "root" };
            var folder = new FolderItem { DisplayName = "views" };
            folder.Children.Add(new FolderItem { DisplayName = "front" });
            folder.Children.Add(new FolderItem { DisplayName = "back" });
            root.Children.Add(folder);
            var plan = new FolderItem { DisplayName = "plan" };
            root.Children.Add(plan);
            root.Children.Add(new FolderItem { DisplayName = "roof" });

            var grid = new Grid<SavedItem>();
            grid.Interface = new TreeSource(root);
            grid.Update();
            grid.Selection = plan;

            LcOpSavedItem.SetGuiExpanded(folder, LcOpSavedItem.GuiState.eFLAG_GUI_COLLAPSED);
            grid.Update();

            Assert.Equal(new[] { "views", "plan", "roof" }, RowNames(grid));
            Assert.Equal("plan", grid.Selection?.DisplayName);
        }

        // The rotation centre set in metres keeps its value when the bar is switched to millimetres,
        // as the animator's rotate bar does with the unit preference: its text is rewritten.
        [Fact]
        public void RotateBarCentreKeepsItsValueWhenTheLinearUnitChanges()
        {
            LcOaUnit.Linear units = LcOaUnitProps.GetLinearUnitPref();
            LcOaUnit.LinearDisplayFormat format = LcOaUnitProps.GetLinearFormatPref();
            try
            {
                LcOaUnitProps.SetLinearUnits(LcOaUnit.Linear.eMETRES, LcOaUnit.LinearDisplayFormat.eFORMAT_LINEAR_DECIMAL);
                var bar = new Autodesk.Pelvotor.Gui.Common.RotateBar();
                bar.Centre = new Vector3D(1, 2, 3);

                LcOaUnitProps.SetLinearUnits(LcOaUnit.Linear.eMILLIMETRES, LcOaUnit.LinearDisplayFormat.eFORMAT_LINEAR_DECIMAL);
                bar.SetUnitsLinear(Units.Millimeters);

                Vector3D centre = bar.Centre;
                Assert.Equal(new[] { 1.0, 2.0, 3.0 }, new[] { centre.X, centre.Y, centre.Z });
            }
            finally
            {
                LcOaUnitProps.SetLinearUnits(units, format);
            }
        }

        // Items added while nothing listens are not handed to a listener that subscribes later:
        // its first batch holds only what that batch changed.
        [Fact]
        public void BatchCollectionGivesALaterListenerOnlyTheChangesOfItsBatch()
        {
            var items = new Autodesk.Pelvotor.Gui.Common.BatchObservableCollection();
            items.Add("front");
            Autodesk.Pelvotor.Gui.Common.BatchCollectionChangedEventArgs batch = null;
            items.BatchCollectionChanged += (s, e) => batch = e;

            items.Add("back");

            Assert.Equal(new object[] { "back" }, batch.AddedItems);
        }

        private static List<string> RowNames(Grid<SavedItem> grid)
        {
            var names = new List<string>();
            for (int row = 0; ; ++row)
            {
                Entry entry = grid.EntryAt(row);
                if (entry == null)
                    return names;
                names.Add(entry.CopyI().DisplayName);
            }
        }

        /// <summary>What a caller of the grid supplies: the tree to show and how to change it.</summary>
        private sealed class TreeSource : IUpdateGrid<SavedItem>, ISavedItemElement<SavedItem>
        {
            private readonly GroupItem m_root;

            public TreeSource(GroupItem root)
            {
                m_root = root;
            }

            public void UpdateFrom(SavedItem item, RowEntry row) { }
            public void ColumnChanged(EntryT<SavedItem> item, RowEntry row, int column) { }
            public bool IsFolder(SavedItem item) { return item is FolderItem; }
            public Icon ImageFor(SavedItem item) { return null; }
            public IEnumerator<SavedItem> GetRootItems() { return m_root.Children.GetEnumerator(); }
            public ISavedItemElement<SavedItem> GetElementInterface() { return this; }
            public void DeletePressed() { }
            public LcOpKernel GetState() { return null; }
            public void FinishedUpdating() { }

            public bool ReplaceElement(SavedItem oldElement, SavedItem newElement) { return false; }
            public bool MoveItem(GroupItem parent, int index, SavedItem item) { return false; }
            public bool InsertItem(GroupItem parent, int index, SavedItem item) { return false; }

            public SavedItem GetItem(LcUInt32Vector path)
            {
                SavedItem item = m_root;
                for (int level = 0; level != path.Size(); ++level)
                    item = ((GroupItem)item).Children[path.ItemAt(level)];
                return item;
            }

            public SavedItem Copy(SavedItem from) { return from.CreateCopy(); }
        }
    }
}
