using System.IO;
using System.Linq;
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
    }
}
