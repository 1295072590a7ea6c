using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using ControlInit = Autodesk.Pelvotor.Gui.Common.ControlInit;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Physical;
using Xunit;

namespace Pelvotor.Tests
{
    using PelvoTor.clr;

    /// <summary>
    /// 018's WinForms options editor over the live option set and its saved-items tree, under Xvfb.
    /// </summary>
    public class OptionsEditorTests
    {
        // Mono's WinForms lacks Control.LogicalToDeviceUnits, which PhysButton calls when it makes
        // its button; for this test the factory makes the editor's buttons plain.
        private class MonoButton : PhysButton
        {
            protected override void SetBaseControl()
            {
                baseControl = new Button();
            }
        }

        // The editor opened on a set shows the set's options; ticking the check box of a yes/no
        // option stores the new value in the option set at once, and closing without OK puts the
        // old value back.
        [Fact]
        public void OptionsEditorShowsASetsOptionsAndAnEditChangesTheOption()
        {
            var set = new LcUExOptionSet();
            set.DefineBoolean("tidy", false);
            set.DefineInt32("count", 5);
            LcUOption.DefineSet("optionseditortests", set);

            InEditorAt("optionseditortests", form =>
            {
                Assert.Contains(Descendants(form), c => c is Label && c.Text == "count");
                Assert.Contains(Descendants(form), c => c is TextBox && c.Text == "5");
                CheckBox tidy = Descendants(form).OfType<CheckBox>().Single();
                Assert.False(tidy.Checked);

                tidy.CheckState = CheckState.Checked;
                Assert.True(LcUOption.GetBoolean("optionseditortests.tidy"));
            });
            Assert.False(LcUOption.GetBoolean("optionseditortests.tidy"));
        }

        // The saved-items tree shows the root items with their children; a deeper level is filled
        // when its parent opens.
        [Fact]
        public void SavedItemsTreeFillsAFoldersChildrenWhenItOpens()
        {
            var root = new FolderItem { DisplayName = "root" };
            var views = new FolderItem { DisplayName = "views" };
            var front = new FolderItem { DisplayName = "front" };
            front.Children.Add(new FolderItem { DisplayName = "detail" });
            views.Children.Add(front);
            views.Children.Add(new FolderItem { DisplayName = "back" });
            root.Children.Add(views);
            root.Children.Add(new FolderItem { DisplayName = "plan" });

            ControlInit.Init();
            var tree = new SavedItemsTree<SavedItem> { Interface = new TreeSource(root) };
            var dialog = new LogDialog(tree, Autodesk.Pelvotor.Gui.Interface.DialogButtons.None, "Saved items");
            tree.Reload();
            dialog.Show();
            try
            {
                TreeView view = Descendants(((PhysControl)dialog.PhysicalControl).BaseCtrl).OfType<TreeView>().Single();
                Assert.Equal(new[] { "views", "plan" }, view.Nodes.Cast<TreeNode>().Select(n => n.Text));
                TreeNode viewsNode = view.Nodes[0];
                Assert.Equal(new[] { "front", "back" }, viewsNode.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Empty(viewsNode.Nodes[0].Nodes);

                viewsNode.Expand();

                Assert.Equal(new[] { "detail" }, view.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
            finally
            {
                dialog.Close();
            }
        }

        /// <summary>What a caller of the tree supplies: the items under a root folder, by path.</summary>
        private sealed class TreeSource : ISavedItemsTree<SavedItem>
        {
            private readonly FolderItem m_root;

            public TreeSource(FolderItem root)
            {
                m_root = root;
            }

            private sealed class RootItems : SavedItemEnumerator<SavedItem>
            {
                private readonly FolderItem m_root;
                public RootItems(FolderItem root) { m_root = root; }
                public override FolderItem GetRoot() { return m_root; }
            }

            public SavedItemEnumerator<SavedItem> GetRootItems() { return new RootItems(m_root); }

            public SavedItemPathInt MakeItemPath(SavedItem item)
            {
                var path = new SavedItemPathInt();
                LcOpSavedItem.MakePath(item, path);
                return path;
            }

            public string GetItemName(SavedItemPathInt itemPath) { return GetElementItem(itemPath).DisplayName; }
            public bool DisplayItem(SavedItem item) { return true; }
            public bool DisplayChildren(SavedItem item) { return true; }
            public bool CanSelectItem(SavedItem item) { return true; }
            public SavedItem GetElementItem(SavedItemPathInt path) { return LcOpGroupItem.GetChild(m_root, path); }
            public System.Drawing.Icon GetImage(LcOpSavedItem.CommentImage imageEnum) { return null; }
        }

        // The editor as OptionsEditorDlg.CreateDlg builds it with the main window's option controls (its
        // own constructor names Control.LogicalToDeviceUnits, so Mono cannot run it): over the live
        // options, opened at path, in a dialog; the path's page is picked in the options tree, as a user
        // clicks it, and its form handed to check. Closing without OK puts the old values back.
        private static void InEditorAt(string path, System.Action<Control> check)
        {
            DisplaySettings.Initialise();
            var physicalTypes = (System.Collections.IDictionary)typeof(NWControlFactory)
                .GetField("controlTypes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ControlInit.Init());
            physicalTypes[typeof(LogButton)] = typeof(MonoButton);
            InternalNameSettings.Initialise();
            var controls = new ControlFactory();
            CustomControls.Register(controls);
            Autodesk.Pelvotor.Gui.Roamer.MainWindow.RegisterRoamerOptionControls(controls);
            var editor = new EditorDlg(path, controls, EditFlags.eNONE, new OptionRoot(null), null);
            var dialog = new LogDialog(editor, Autodesk.Pelvotor.Gui.Interface.DialogButtons.None, "Options");
            dialog.Closed += editor.CancelClicked;
            editor.LoadStartOption();
            dialog.Show();
            try
            {
                Control form = ((PhysControl)dialog.PhysicalControl).BaseCtrl;
                TreeView tree = Descendants(form).OfType<TreeView>().Single();
                TreeNode node = tree.SelectedNode;
                tree.SelectedNode = null;
                tree.SelectedNode = node;
                check(form);
            }
            finally
            {
                dialog.Close();
                physicalTypes[typeof(LogButton)] = typeof(PhysButton);
            }
        }

        // A megabyte option (as the engine defines one: an int in bytes shown by the "megabytes"
        // control) takes a size typed in megabytes when the box loses focus, and keeps its value when
        // the size does not fit in bytes: 4096 MB is refused rather than wrapped round to 0 bytes.
        [Fact]
        public void MegabyteEntryTooLargeForBytesIsRefusedNotWrapped()
        {
            var set = new LcUExOptionSet();
            set.DefineInt32("cache", 100 * 1048576, LcUOptionSet.Profile.eGlobal, 0, "megabytes");
            LcUOption.DefineSet("optionseditortests_mb", set);

            InEditorAt("optionseditortests_mb", form =>
            {
                TextBox box = Descendants(form).OfType<TextBox>().Single(c => c.Text == "100");
                box.Focus();
                box.Text = "50";
                Descendants(form).OfType<TreeView>().Single().Focus();
                Assert.Equal(50 * 1048576, LcUOption.GetInt32("optionseditortests_mb.cache"));

                box.Focus();
                box.Text = "4096";
                Descendants(form).OfType<TreeView>().Single().Focus();
                Assert.Equal(50 * 1048576, LcUOption.GetInt32("optionseditortests_mb.cache"));
            });
        }

        // A list of records shown as one bordered panel per record ("pane"), whose middle record has
        // nothing for the current profile: the other two records each get one panel, and the last
        // is not shown twice.
        [Fact]
        public void RecordPanelsSkipARecordWithNothingToShowWithoutRepeatingTheNext()
        {
            LcUOption.DefineSet("optionseditortests_pane", RecordList("pane", (record, r) =>
                record.DefineInt32("size", 10 + r, r == 1 ? LcUOptionSet.Profile.ePersonal : LcUOptionSet.Profile.eGlobal)));

            InEditorAt("optionseditortests_pane.records", form =>
            {
                Assert.Single(Descendants(form).OfType<TextBox>(), c => c.Text == "10");
                Assert.Single(Descendants(form).OfType<TextBox>(), c => c.Text == "12");
            });
        }

        // A list of records shown one at a time ("single"): stepping to a record whose field has
        // another data type than the field shown is refused, not shown in the wrong control.
        [Fact]
        public void RecordViewRefusesToStepToARecordOfAnotherShape()
        {
            LcUOption.DefineSet("optionseditortests_single", RecordList("single", (record, r) =>
            {
                if (r == 1)
                    record.DefineBoolean("size", true);
                else
                    record.DefineInt32("size", 10 + r);
            }));

            InEditorAt("optionseditortests_single.records", form =>
            {
                // The last of the list's seven toolbar buttons steps to the next record.
                Button next = Descendants(form).OfType<Button>().Last(b => b.Parent.Controls.OfType<Button>().Count() == 7);
                Assert.Equal("SetNewOption - options don't match", Assert.Throws<System.Exception>(() => next.PerformClick()).Message);
            });
        }

        // A page holding "records": a list (values only) of three records, each filled by define,
        // shown in the given array style.
        private static LcUExOptionSet RecordList(string style, System.Action<LcUExOptionSet, int> define)
        {
            var list = new LcUExOptionSet();
            for (int r = 0; r != 3; ++r)
            {
                var record = new LcUExOptionSet();
                define(record, r);
                list.DefineSet("r" + r, record);
            }
            var page = new LcUExOptionSet();
            page.DefineSet("records", list, LcUOptionSet.Profile.eGlobal, 0, style);
            ((LcUExOptionSet)page.GetSubOptions(0)).SetMyFlags(LcUOptionSet.MyFlag.lcVALUES_ONLY);
            return page;
        }

        // The auto-save page the main window registers (for the folder options the auto-recover control
        // defines): its second radio button stores false in folder_mode, the first puts true back.
        [Fact]
        public void AutoSavePageSetsTheFolderModeOption()
        {
            using (var autoRecover = new Autodesk.Pelvotor.Gui.Roamer.AutoRecover.AutoRecoverControlImpl(Autodesk.Pelvotor.Api.Application.MainDocument.State, null))
            {
                autoRecover.GetOptionSet();
                InEditorAt("general.autosave", form =>
                {
                    RadioButton[] radios = Descendants(form).OfType<RadioButton>().ToArray();
                    Assert.Equal(2, radios.Length);
                    Assert.True(radios[0].Checked);

                    radios[1].Checked = true;
                    Assert.False(LcUOption.GetBoolean("general.autosave.folder_opts.folder_mode"));
                    radios[0].Checked = true;
                    Assert.True(LcUOption.GetBoolean("general.autosave.folder_opts.folder_mode"));
                });
            }
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }
    }
}
