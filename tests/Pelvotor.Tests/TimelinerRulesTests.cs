using System.IO;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Roamer.UI;
using Autodesk.Pelvotor.Timeliner.VM;
using Xunit;

namespace Pelvotor.Tests
{
    /// <summary>
    /// TimeLiner rules: the rules dialog saves its rules to the user's TimeLiner rules file when it closes
    /// and the next dialog reads them back (the import and export commands write and read the same file
    /// format, through file dialogs that do not run here).
    /// </summary>
    public class TimelinerRulesTests
    {
        [Fact]
        public void RulesSavedOnCloseAreReadBackByTheNextDialog()
        {
            string folder = Path.Combine(PelvoTor.clr.LcUResource.GetDataSearchDir(PelvoTor.clr.LcUResource.SearchDir.eDIR_USER), "TimeLiner");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "TimeLinerRules.xml"),
                "<Rules><Rule name='Attach by task name' enabled='false' implemented='true' />" +
                "<Rule name='Attach by layer' enabled='true' implemented='true' /></Rules>");

            var first = new RulesDialogVM();
            Assert.Equal(new[] { "Attach by task name", "Attach by layer" }, first.RulesControl.Rules.Select(r => r.RuleName));
            Assert.True(first.RuleApplyCmd.CanExecute(null));
            first.RulesControl.Rules[0].Enabled = true;
            first.RulesControl.Rules[1].Enabled = false;
            first.OnDialogClosed(null);

            var second = new RulesDialogVM();
            Assert.Equal(new[] { true, false }, second.RulesControl.Rules.Select(r => r.Enabled));
            Assert.True(second.RulesExportCmd.CanExecute(null));
        }

        [Fact]
        public void RuleSetInTheEditorAttachesItemsToTasksOfTheSameName()
        {
            var root = new ModelItem("Site");
            foreach (var (name, phase) in new[] { ("Footing", "Foundations"), ("Column", "Frame"), ("Beam", "Frame") })
            {
                var item = new ModelItem(name);
                var category = new PropertyCategory("LcOaElement", "Element");
                category.Properties.Add(new DataProperty("Phase", "Phase", VariantData.FromDisplayString(phase)));
                item.PropertyCategories.Add(category);
                root.Children.Add(item);
            }
            var model = new Model("site.nwd", root);
            Application.MainDocument.Models.Add(model);
            var timeliner = Application.MainDocument.GetTimeliner();
            var foundations = timeliner.TaskAddCopy(new TimelinerTask { DisplayName = "Foundations" });
            var frame = timeliner.TaskAddCopy(new TimelinerTask { DisplayName = "Frame" });
            try
            {
                // A rule of the property plug-in, its parameters not yet set, in the user's rules file.
                string file = Path.Combine(PelvoTor.clr.LcUResource.GetDataSearchDir(PelvoTor.clr.LcUResource.SearchDir.eDIR_USER), "TimeLiner", "TimeLinerRules.xml");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "<Rules><Rule name='Attach by phase' enabled='false' implemented='true' plugin='Attach items by property' /></Rules>");

                // The editor (its template switch needs WPF's dispatcher, so the rule is edited, not made new).
                var editor = RuleEditorVM.CreateForEdit(RuleType.RuleTypeTimeliner, new RulesDialogVM().RulesControl.Rules[0].Rule);
                Assert.False(editor.IsValid);
                foreach (var (idx, text) in new[] { (0, "Element"), (1, "Phase") })
                {
                    var value = new RuleValueVM(editor, idx);
                    value.SelectedValue = value.Values.Single(v => v.DisplayValue == text);
                    value.ApplyValue();
                    editor.RefreshParameterCheck();
                }
                Assert.True(editor.IsValid);

                // What the editor's OK hands the rules dialog, which keeps it in the rules file when it closes.
                var rule = editor.Rule.CreateCopy();
                rule.DisplayName = editor.Name;
                Autodesk.Pelvotor.Roamer.Interop.LcRmRules.WriteToXml(new RuleCollection { rule }, file);

                var dialog = new RulesDialogVM();
                Assert.False(dialog.RuleApplyCmd.CanExecute(null));
                dialog.RulesControl.Rules[0].Enabled = true;
                dialog.RuleApplyCmd.Execute(null);

                Assert.Equal(new[] { "Footing" }, foundations.Selection.ExplicitSelection.Select(i => i.DisplayName));
                Assert.Equal(new[] { "Column", "Beam" }, frame.Selection.ExplicitSelection.Select(i => i.DisplayName));
            }
            finally
            {
                timeliner.TasksClear();
                Application.MainDocument.Models.Remove(model);
            }
        }

        // A value typed in the value dialog, with no entry chosen from its list, is set on the rule.
        [Fact]
        public void RuleValueTypedWithoutChoosingAnEntryIsSetOnTheRule()
        {
            string file = Path.Combine(PelvoTor.clr.LcUResource.GetDataSearchDir(PelvoTor.clr.LcUResource.SearchDir.eDIR_USER), "TimeLiner", "TimeLinerRules.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "<Rules><Rule name='Attach by phase' enabled='false' implemented='true' plugin='Attach items by property' /></Rules>");
            var editor = RuleEditorVM.CreateForEdit(RuleType.RuleTypeTimeliner, new RulesDialogVM().RulesControl.Rules[0].Rule);
            foreach (var (idx, text) in new[] { (0, "Element"), (1, "Phase") })
            {
                var value = new RuleValueVM(editor, idx) { ValueText = text };
                Assert.True(value.IsValid);
                value.ApplyValue();
                editor.RefreshParameterCheck();
            }
            Assert.True(editor.IsValid);
        }
    }
}
