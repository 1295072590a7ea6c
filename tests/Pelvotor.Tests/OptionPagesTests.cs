using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Physical;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Gui.Roamer.AutoRecover;
using Xunit;
using ControlInit = Autodesk.Pelvotor.Gui.Common.ControlInit;

namespace Pelvotor.Tests
{
    using PelvoTor.clr;

    /// <summary>
    /// The options pages the main window registers with the WinForms options editor
    /// (MainWindow.RegisterRoamerOptionControls), opened in the editor under Xvfb.
    /// </summary>
    public class OptionPagesTests
    {
        // Mono's WinForms lacks Control.LogicalToDeviceUnits, which PhysButton calls.
        private class MonoButton : PhysButton
        {
            protected override void SetBaseControl()
            {
                baseControl = new Button();
            }
        }

        // Opens the editor at path as OptionsEditorDlg.CreateDlg builds it with the main window's
        // hook, picks the path's page in the tree, and hands its form to check.
        private static void InEditorAt(string path, System.Action<Control> check)
        {
            DisplaySettings.Initialise();
            var physicalTypes = (System.Collections.IDictionary)typeof(NWControlFactory)
                .GetField("controlTypes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ControlInit.Init());
            physicalTypes[typeof(LogButton)] = typeof(MonoButton);
            InternalNameSettings.Initialise();
            var controls = new ControlFactory();
            CustomControls.Register(controls);
            MainWindow.RegisterRoamerOptionControls(controls);
            var editor = new EditorDlg(path, controls, EditFlags.eNONE, new OptionRoot(null), null);
            var dialog = new LogDialog(editor, Autodesk.Pelvotor.Gui.Interface.DialogButtons.None, "Options");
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

        // The auto-save page (the folder options the auto-recover control defines): its second
        // radio button stores false in folder_mode, the first puts true back.
        [Fact]
        public void AutoSavePageSetsTheFolderModeOption()
        {
            using (var autoRecover = new AutoRecoverControlImpl(Autodesk.Pelvotor.Api.Application.MainDocument.State, null))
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
